/// <summary>
/// Enum of two bonus kinds, Speed and Style, numbered 0 and 1.
/// </summary>
public enum BonusType
{
	Speed,
	Style
}
