// Stand-in for the asset-store third-person character controller (Invector: vThirdPersonController, vShooterWeapon,
// vItemManager) and the enemy AI package (TacticalAI.TargetScript): only the members that src/ uses.
using UnityEngine;

namespace Invector.CharacterController
{
	public class vThirdPersonController : MonoBehaviour
	{
		public int maxHealth = 100;
		public float currentHealth;
		public float maxStamina = 100;
		public float currentStamina;
		public float staminaRecovery = 1;

		// The character starts its life at full health and stamina.
		void Start()
		{
			currentHealth = maxHealth;
			currentStamina = maxStamina;
		}
	}
}

namespace Invector.ItemManager
{
	public class vItemManager : MonoBehaviour { }
}

namespace TacticalAI
{
	public class TargetScript : MonoBehaviour { }
}

public class vShooterWeapon : MonoBehaviour
{
	public int ammo;

	public void AddAmmo(int amount)
	{
		ammo += amount;
	}
}
