/// <summary>
/// Kind of a BotController's creature, as set in the inspector; nothing reads it.
/// </summary>
public enum NPCType
{
}
