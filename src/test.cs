/*
 * Each shorter AnimateCam overload fills in missing arguments and forwards to the four-argument
 * form.
 */
using UnityEngine;

public class test : MonoBehaviour
{

	//Déclarations
	public float m_AnimDuration = 2;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Keeps the current rotation and uses 1 for both distance and duration.
	/// </summary>
	public void AnimateCam(Vector3 pos){
		Quaternion target = transform.rotation;
		AnimateCam (pos, target, 1, 1);
	}
	public void AnimateCam(Vector3 pos, float dist, float duree){
		Quaternion target = transform.rotation;
		AnimateCam (pos, target, dist, duree);
	}

	/// <summary>
	/// Duration falls back to m_AnimDuration, 2 by default.
	/// </summary>
	public void AnimateCam(Vector3 pos, Quaternion rot, float dist){
		float duree = m_AnimDuration;
		AnimateCam (pos, rot, dist, duree);
	}
	public void AnimateCam(Vector3 pos, Quaternion rot, float dist, float duree){

	}
}
