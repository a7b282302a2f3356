using UnityEngine;

public class Rotater : MonoBehaviour {
    public float Speed;
	// Use this for initialization
	void Start () {
        // Random starting yaw of 0 to 359 degrees keeps several decorations out of phase.
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + Random.Range(0, 360), transform.rotation.eulerAngles.z);
	}
	
	// Update is called once per frame
	void Update () {
        // Speed is degrees per second about the Y axis, frame-rate independent.
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + Speed * Time.deltaTime, transform.rotation.eulerAngles.z);
	}
}
