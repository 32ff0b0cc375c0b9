/*
 * Keeps this GameObject active only while Nicol's Bolas is on, rechecking each time the change
 * event fires.
 */
using UnityEngine;

using PRIDEREN.Service;

public class NicolObject : MonoBehaviour {

	void Awake() {
		Nicol.OnBolasChanged += OnBolasChanged;
		OnBolasChanged();
	}

	void OnDestroy() {
		Nicol.OnBolasChanged -= OnBolasChanged;
	}

	private void OnBolasChanged() {
		gameObject.SetActive(ApplicationContextProxy.Nicol.Bolas);
	}
}
