/*
 * Plays the movement sound while the fx object is active, with a higher pitch at higher speeds,
 * and stops it when an attack event arrives; it also plays the button click.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioSource _moveAudioSource;
	public GameObject _fx;
	public PlayOneShot _beHit;
	public PlayOneShot _criHit;
	public PlayOneShot[] _shouting;
	public PlayOneShot _lightning;
	public PlayOneShot _coin;
	public PlayOneShot _popUp;
	public PlayOneShot _hammer;
	public PlayOneShot _boom;
	public PlayOneShot _dieBoom;
	public PlayOneShot _lvUp;
	public PlayOneShot _error;
	public PlayOneShot _yeah;
	public PlayOneShot _btn;
	public PlayOneShot _upgrade;

	private void OnEnable()
	{
		PlayerState.MoveEvent += MoveEvent;
		PlayerState.AttackEvent += AttackEvent;
	}

	private void OnDisable()
	{
		PlayerState.MoveEvent -= MoveEvent;
		PlayerState.AttackEvent -= AttackEvent;
	}

	private void MoveEvent(float speed)
	{
		if(!_fx.activeInHierarchy)
			return;
		_moveAudioSource.Play();

		// Speed tiers: 200 and above gives pitch 1.3, 100 and above gives 1.15, and anything lower
		// gives 1.03.
		if(speed >= 200f)
			_moveAudioSource.pitch = 1.3f;
		else if(speed >= 100f)
			_moveAudioSource.pitch = 1.15f;
		else
			_moveAudioSource.pitch = 1.03f;
	}

	private void AttackEvent()
	{
		_moveAudioSource.Stop();
	}

	public void BtnSound()
	{
		_btn.PlaySound();
	}
}
