// Stand-in for the XInputDotNetPure controller library: FlightControls names the namespace and calls nothing of it.
namespace XInputDotNetPure
{
}
