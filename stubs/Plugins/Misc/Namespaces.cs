// Stand-ins for I2 Localization, K2 and CielaSpike (Thread Ninja): the game only imports these namespaces.
namespace I2.Loc { internal static class Placeholder { } }
namespace K2 { internal static class Placeholder { } }
namespace CielaSpike { internal static class Placeholder { } }
