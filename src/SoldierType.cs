/// <summary>
/// The ant classes in the order of the "Ant_" keys; dialogs use the value as a picture index.
/// </summary>
public enum SoldierType
{
	Assault, CQC, Grenadier, Scout, Sniper, Demolition, Flamer, Pilot, Trencher, Artillery, Launcher, Tank, Queen, General
}
