/// <summary>
/// Player states; Zombie compares the animator's Status integer against Attacking (3) and
/// WalkAttacking (4).
/// </summary>
public enum PlayerStatusType{
	Idle = 0,
	Walking = 1,
	Dying = 2,
	Attacking = 3,
	WalkAttacking = 4
}
