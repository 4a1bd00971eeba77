using UnityEngine;

/// <summary>
/// Test helper that takes 1 from the stamina gauge every 60 frames.
/// </summary>
public class GaugeControllTest : MonoBehaviour
{
	public Gauge staminaGauge;
	public GameObject stamina;

	// Use this for initialization
	void Start ()
	{
		// This overwrites any staminaGauge assigned in the Inspector with the Gauge taken from
		// stamina.
		staminaGauge = stamina.GetComponent<Gauge> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.frameCount % 60 == 0) {
			staminaGauge.Decrease (1F);
		}
	}
}
