using UnityEngine;
using Leguar.HiddenVars;

/// <summary>
/// Health of the ship, obstacles, cube parts, bosses, mines, shots and rays. A contact between
/// the player's side (Player, PlayerProjectile) and the other side (Obstacle, Boss,
/// EnemyProjectile) hurts both; at 0 the object dies once: score, OnDeath, game over for the ship,
/// the pool for anything else.
/// </summary>
public class HealthManager : MonoBehaviour {
	public float healthMax = 1.0f;
	public HiddenVars healthVars;
	public bool invincible;

	// health taken from the other side on contact
	public float damage = 1.0f;
	// score given when destroyed by the player
	public int score;

	private bool dead;
	private Transform _transform;

	private const int sideNone = 0;
	private const int sidePlayer = 1;
	private const int sideEnemy = 2;

	void OnEnable() {
		_transform = transform;

		// Pooled objects come back whole.
		if (healthVars == null) {
			healthVars = new HiddenVars();
		}
		healthVars.SetFloat("health", healthMax);
		dead = false;
	}

	public void IncreaseHealth(float amount) {
		if (dead || healthVars == null) {
			return;
		}
		healthVars.SetFloat("health", Mathf.Min(healthVars.GetFloat("health") + amount, healthMax));
	}

	public void ReduceHealth(float amount) {
		// An object in the pool or already dead takes no damage.
		if (invincible || dead || healthVars == null || !gameObject.activeInHierarchy) {
			return;
		}
		healthVars.SetFloat("health", healthVars.GetFloat("health") - amount);

		if (healthVars.GetFloat("health") <= 0.0f) {
			Die();
		}
	}

	/// <summary>
	/// The engine sends a contact to both colliders' objects and to the objects of their
	/// Rigidbodies, so the other side's HealthManager handles it for both and this side's message
	/// is left alone: one contact, one hit each.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (dead || Side(FindTag(_transform)) != sideEnemy) {
			return;
		}

		HealthManager otherHealthManager = FindHealthManager(other.transform);
		if (otherHealthManager == null || otherHealthManager == this || otherHealthManager.dead) {
			return;
		}
		if (Side(FindTag(other.transform)) != sidePlayer) {
			return;
		}

		// hit from the player's side
		DestroyedByPlayer destroyedByPlayer = GetComponent<DestroyedByPlayer>();
		if (destroyedByPlayer) {
			destroyedByPlayer.enabled = true;
		}

		float damageToPlayerSide = damage;
		float damageToThis = otherHealthManager.damage;

		if (otherHealthManager.CompareTag("Player")) {
			PlayerController playerController = otherHealthManager.GetComponent<PlayerController>();
			if (playerController) {
				playerController.OnCollision();
			}
		}

		ReduceHealth(damageToThis);
		otherHealthManager.ReduceHealth(damageToPlayerSide);
	}

	void Die() {
		dead = true;

		GameController gameController = null;
		GameObject gameControllerObject = GameObject.FindWithTag("GameController");
		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent<GameController>();
		}

		DestroyedByPlayer destroyedByPlayer = GetComponent<DestroyedByPlayer>();
		if (destroyedByPlayer && destroyedByPlayer.enabled && gameController) {
			gameController.AddScore(score);
		}

		BossController bossController = GetComponent<BossController>();
		if (bossController) {
			bossController.OnDeath();
		}

		if (CompareTag("Player")) {
			if (gameController) {
				gameController.GameOver();
			}
			Destroy(gameObject);
		} else {
			ReusingManager.Despawn(gameObject);
		}
	}

	/// <summary>
	/// The HealthManager of the object or of the nearest object above it.
	/// </summary>
	static HealthManager FindHealthManager(Transform t) {
		while (t != null) {
			HealthManager healthManager = t.GetComponent<HealthManager>();
			if (healthManager != null) {
				return healthManager;
			}
			t = t.parent;
		}
		return null;
	}

	/// <summary>
	/// The tag of the object or of the nearest tagged object above it.
	/// </summary>
	static string FindTag(Transform t) {
		while (t != null) {
			if (!string.IsNullOrEmpty(t.tag) && t.tag != "Untagged") {
				return t.tag;
			}
			t = t.parent;
		}
		return "Untagged";
	}

	static int Side(string tag) {
		switch (tag) {
			case "Player":
			case "PlayerProjectile":
				return sidePlayer;
			case "Obstacle":
			case "Boss":
			case "EnemyProjectile":
				return sideEnemy;
			default:
				return sideNone;
		}
	}
}
