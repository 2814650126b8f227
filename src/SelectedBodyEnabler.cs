/*
 * Activates the saved body choice, a 1-based index read from PlayerPrefs with a default of 1.
 * Ninja is detected by this object's name, Cowboy by Parent's name, which also swaps the Animator
 * avatar.
 */
using UnityEngine;

public class SelectedBodyEnabler : MonoBehaviour {
	public Animator anim;
	public GameObject Parent;
	public GameObject[] Bodies;
	public Avatar[] avatars;
	// Use this for initialization
	void Start () {
		if (gameObject.name.Contains ("Ninja"))
			for (int i = 1; i <= Bodies.Length; i++) {
				// A saved value outside 1 to Bodies.Length matches no i, so no body is activated.
				if (PlayerPrefs.GetInt ("NinjaCurrentBody", 1) == i) {

					Bodies [i - 1].SetActive (true);
				}
			}


		if (Parent.gameObject.name.Contains ("Cowboy")) {

			for(int i=1;i<=Bodies.Length;i++)
			{

				if(PlayerPrefs.GetInt("CowboyCurrentBody",1)==i)
				{
					// avatars is indexed in step with Bodies.
					anim.avatar = avatars[i-1];
					Bodies [i - 1].SetActive (true);
				}
			}

		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
