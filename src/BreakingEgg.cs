/*
 * On every collision the egg turns its rigidbody kinematic, fires the "Break" trigger and plays
 * its sound; Kill destroys the object.
 */
using UnityEngine;

public class BreakingEgg : MonoBehaviour
{
	private Animator animator;
	private Rigidbody2D eggRigidbody;
	private AudioSource eggAudio;

	private void Awake()
	{
		eggAudio = GetComponent<AudioSource>();
		animator = GetComponent<Animator>();
		eggRigidbody = GetComponent<Rigidbody2D>();
	}

	private void OnCollisionEnter2D(Collision2D col)
	{
		if(eggRigidbody)
		{
			eggRigidbody.isKinematic = true;
		}
		if(animator)
		{
			animator.SetTrigger("Break");
		}
		eggAudio.Play();
	}

	public void Kill()
	{
		Destroy(gameObject);
	}
}
