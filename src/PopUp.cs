using UnityEngine;

/// <summary>Pop-up that hides itself and removes the canvas after a set time</summary>
public class PopUp : MonoBehaviour {
	public static PopUp instance;

	public float popUpTime = 12;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (gameObject.activeInHierarchy)
		{
			popUpTime -= Time.deltaTime;
			if (popUpTime <= 0)
			{
				gameObject.SetActive(false);
			    GameObject theMessage = GameObject.FindGameObjectWithTag("Canvas");
				Destroy(theMessage);
			}
		}
	}

}
