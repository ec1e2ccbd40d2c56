/*
 * A console host that starts the module, registers two example views as navigation targets and
 * then reads commands from standard input until it ends. Each line is split into words: the first
 * picks the command, the second names the region, and for navigate the third names the target and
 * any further words are key=value parameters. After each accepted command it prints the active
 * views of the named region; a line that matches no command prints the usage and nothing else.
 */
using System;
using System.Linq;
using NLog;
using Prism.Regions;
using Unity;
using Vpn.Client.Infrastructure;
using Vpn.Client.Infrastructure.Example;
using Vpn.Client.Infrastructure.Navigation;

// Log messages at Info and above go to the console.
LogManager.Setup().LoadConfiguration(builder => builder.ForLogger().FilterMinLevel(LogLevel.Info).WriteToConsole());

var container = Host.Start().Instance;
// Registered for navigation as Prism's RegisterForNavigation does: as object, under the class name.
container.RegisterType<object, Home>(nameof(Home));
container.RegisterType<object, Settings>(nameof(Settings));

var navigation = container.Resolve<INavigationService>();
var regionService = container.Resolve<IRegionService>();
var regions = container.Resolve<IRegionManager>().Regions;
navigation.NavigationFailed += (_, e) => Console.WriteLine($"NavigationFailed: {e.Value.Region} {e.Value.Target}: {e.Value.Error.Message}");

string line;
while ((line = Console.ReadLine()) is not null)
{
    // Runs of spaces are dropped, so "navigate  DialogRegion   Home a=1" gives four words: region
    // DialogRegion, target Home and the parameter a.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A one-word line gives null here; every case guard below then fails, so only the usage is
    // printed.
    var region = words.ElementAtOrDefault(1);
    switch (words.FirstOrDefault())
    {
        // Each word after the target must contain '='. Splitting in at most two keeps later '=' in
        // the value, so "q=a=b" gives key q and value "a=b", always stored as a string.
        case "navigate" when words.Length >= 3 && words.Skip(3).All(pair => pair.Contains('=')):
            NavigationParameters parameters = new();
            foreach (var pair in words.Skip(3).Select(pair => pair.Split('=', 2)))
                parameters[pair[0]] = pair[1];
            navigation.Navigate(region, words[2], parameters);
            break;
        case "back" when words.Length == 2:
            navigation.GoBack(region);
            break;
        case "clear" when words.Length == 2:
            regionService.Clear(region);
            break;
        case "can" when words.Length == 2:
            Console.WriteLine($"can navigate to {region}: {navigation.CanNavigateTo(region)}");
            break;
        default:
            Console.WriteLine("usage: navigate REGION TARGET [key=value ...] | back REGION | clear REGION | can REGION");
            // continue skips the region printout, which would otherwise run with a missing or
            // wrong region word.
            continue;
    }

    Console.WriteLine(regions.ContainsRegionWithName(region)
        ? $"{region} active: [{string.Join(", ", regions[region].ActiveViews.Select(view => view.GetType().Name))}]"
        : $"{region}: no such region");
}

/// <summary>
/// A view that is its own view model, printing what happens to it.
/// </summary>
internal abstract class ExampleView : ViewModelBase
{
    /// <summary>
    /// Reports whether EventAggregator was already set when Initialize ran.
    /// </summary>
    public override void Initialize()
        => Console.WriteLine($"{GetType().Name} initialized, EventAggregator set: {EventAggregator is not null}");

    public override void OnNavigatedTo(NavigationContext navigationContext)
        => Console.WriteLine($"{GetType().Name} navigated to with [{string.Join(", ", navigationContext.Parameters.Select(p => $"{p.Key}={p.Value}"))}]");

    public override void OnNavigatedFrom(NavigationContext navigationContext)
        => Console.WriteLine($"{GetType().Name} navigated from");
}

/// <summary>
/// The class names Home and Settings are the navigation targets, since they were registered under
/// nameof.
/// </summary>
internal sealed class Home : ExampleView
{
}

internal sealed class Settings : ExampleView
{
}
