/*
 * Moves this object's particle renderer onto the "Fruit" sorting layer when it starts.
 */
using UnityEngine;

public class ParticleSortLayerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ParticleSystem particleSys = GetComponent<ParticleSystem>();
		particleSys.GetComponent<Renderer>().sortingLayerName = "Fruit";
	}
}
