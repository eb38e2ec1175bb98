using UnityEngine;
using Leguar.HiddenVars;

/// <summary>
/// The ship's powers, used from the power selector. Each charge "1", "2" and "3" runs from 0 to 1
/// and a power is used only with its charge full. Power 1 fires a volley of homing missiles,
/// power 2 is the overdrive: faster, and hits drain its charge instead of health.
/// </summary>
public class Powers : MonoBehaviour {
	public HiddenVars powerCharge;
	public bool power2Active;

	// power 1: player missiles (MissileController with shooterIsEnemy off)
	public GameObject missilePrefab;
	public int missileCount = 5;
	// power 2: charge drained per scaled second
	public float power2Drain = 0.1f;

	private HealthManager healthManager;
	private Transform _transform;

	void Awake() {
		_transform = transform;
		healthManager = GetComponent<HealthManager>();

		// Made here, as GameController.Play writes the charges from its Start.
		powerCharge = new HiddenVars();
		powerCharge.SetFloat("1", 0.0f);
		powerCharge.SetFloat("2", 0.0f);
		powerCharge.SetFloat("3", 0.0f);
	}

	void Update() {
		if (power2Active) {
			// Hits drain it too (PlayerController.OnCollision).
			powerCharge.SetFloat("2", Mathf.Clamp(powerCharge.GetFloat("2") - power2Drain * Time.deltaTime, 0.0f, 1.0f));

			if (powerCharge.GetFloat("2") <= 0.0f) {
				power2Active = false;
				healthManager.invincible = false;
			}
		}
	}

	/// <summary>
	/// Power1 button: with charge "1" full, launches the missiles from the ship, spread ahead, and
	/// empties the charge.
	/// </summary>
	public void UsePower1() {
		if (powerCharge.GetFloat("1") < 1.0f) {
			return;
		}
		powerCharge.SetFloat("1", 0.0f);

		for (int i = 0; i < missileCount; i++) {
			Quaternion launchRotation = Quaternion.Euler(Random.Range(-45.0f, 45.0f), Random.Range(-45.0f, 45.0f), 0.0f);
			ReusingManager.Spawn(missilePrefab, _transform.position, launchRotation);
		}
	}

	/// <summary>
	/// Power2 button: with charge "2" full, the overdrive runs while the charge lasts; the ship
	/// cannot lose health meanwhile.
	/// </summary>
	public void UsePower2() {
		if (power2Active || powerCharge.GetFloat("2") < 1.0f) {
			return;
		}
		power2Active = true;
		healthManager.invincible = true;
	}
}
