/*
 * Declares one parameterless setup step that implementing types run to initialize themselves.
 */
namespace Vpn.Client.Infrastructure.Initialization {
    public interface IInitializable {
        void Initialize();
    }
}
