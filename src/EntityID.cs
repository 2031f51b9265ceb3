// This is a generated file based on a template
// Any changes you make may be lost next time it is generated
public enum EntityID
{
/// <summary>
/// Entries are matched by position, so reordering them changes stored integer values.
/// </summary>
Truck,
Highway,
OnRoadVehicle01,
CoinPickup,
None,
All,
}
