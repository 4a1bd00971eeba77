namespace Puzzle {
	/// <summary>
	/// Enemy with an AT field, driven by an Animator like MecanimEnemy.
	/// </summary>
	public class ATFieldEnemy : MecanimEnemy {
	}
}
