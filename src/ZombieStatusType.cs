/// <summary>
/// Zombie animation states, written into the animator's Status integer.
/// </summary>
public enum ZombieStatusType{
	Walking = 0,
	Attacking = 1,
	Dying = 2
}
