/// <summary>
/// Party man states, from Idle (0) to Transforming (3).
/// </summary>
public enum PartyManStatusType{
	Idle = 0,
	Walking = 1,
	Dying = 2,
	Transforming = 3
}
