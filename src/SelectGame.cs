/*
 * Lets the player pick a game mode and a Ralratro from rows of buttons and then load a map. Start
 * reads both saved indices from PlayerPrefs, sets every button in each row back to white and tints
 * the saved one cyan. The two Select handlers repeat that tinting for the clicked button and save
 * its index. The map loaders switch scenes synchronously.
 */
using UnityEngine;

public class SelectGame : MonoBehaviour
{
	int select;

	public UISprite m_Button1;
	public UISprite m_Button2;
	public UISprite[] m_ModeButton;
	public UISprite[] m_RalratroButton;


	void Start()
	{
		int mode = PlayerPrefs.GetInt ("GameMode");

		for ( int i = 0; i < m_ModeButton.Length; ++ i )
			m_ModeButton[i].color = new Color (1, 1, 1, 1);
		m_ModeButton[mode].color = new Color (0, 0.86f, 1, 1);

		mode = PlayerPrefs.GetInt ("Ralratro");
		for ( int i = 0; i < m_RalratroButton.Length; ++ i )
			m_RalratroButton[i].color = new Color (1, 1, 1, 1);
		m_RalratroButton[mode].color = new Color (0, 0.86f, 1, 1);
	}

	void Update()
	{
	}

	void SelectA()
	{
		Application.LoadLevel("MapA");
	}

	void SelectB()
	{
		Application.LoadLevel("MapB");
	}

	void Select1()
	{
	}

	void Select2()
	{
	}

	void SelectRalratro(GameObject go)
	{
		// The button's GameObject name must be a plain integer within the button array's range;
		// int.Parse throws on anything else.
		int ralratro = int.Parse (go.name);

		for ( int i = 0; i < m_RalratroButton.Length; ++ i )
			m_RalratroButton[i].color = new Color (1, 1, 1, 1);
		m_RalratroButton[ralratro].color = new Color (0, 0.86f, 1, 1);

		PlayerPrefs.SetInt ("Ralratro", ralratro);
	}

	void SelectGameMode(GameObject go)
	{
		int mode = int.Parse (go.name);

		for ( int i = 0; i < m_ModeButton.Length; ++ i )
			m_ModeButton[i].color = new Color (1, 1, 1, 1);
		m_ModeButton[mode].color = new Color (0, 0.86f, 1, 1);

		PlayerPrefs.SetInt ("GameMode", mode);
	}
	
	void Select()
	{
		if ( select == 0 ) Application.LoadLevel("MapB");
		else Application.LoadLevel("MapA");
	}
}
