using UnityEngine;

// The death line below the player: the board carries the player into it.
public class DeathTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == GamePlayManager.GetInstance().Player)
			GamePlayManager.GetInstance().DeathDetected();
	}
}
