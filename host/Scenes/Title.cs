/*
 * Builds the title scene under a new UI root. The UITitle component is wired up field by field:
 * its version popup, music, scrolling sky, and terms popup with its two check sprites and agree
 * button. Fill is called only after all of these are set.
 */
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The title: UITitle with the new-version popup, the music and the terms popup, whose
		/// two check boxes are named as TouchAgree and TouchContext read them.</summary>
		static void Title()
		{
			Sound();
			Transform root = UIRoot();
			UITitle title = Child<UITitle>(root, "Title");
			title.m_Popup = Popup(root, "VersionPopup");
			title.m_Popup.m_PopupObject.AddComponent<UILabel>().text = "New version";
			title.m_BGM = Music(title.transform, "BGM");
			UITexture sky = Child<UITexture>(root, "Background");
			sky.mainTexture = new Texture2D { name = "title_background" };
			sky.gameObject.AddComponent<TextureUV>().m_fScrollX = 0.05f;
			// An empty array, so the title is given no buttons of its own here.
			title.m_Button = new GameObject[0];
			GameObject terms = Child<UISprite>(root, "TermsPopup").gameObject;
			// The terms popup starts hidden: the backdrop at zero alpha here, and the window
			// scaled to nothing below.
			terms.GetComponent<UISprite>().alpha = 0f;
			GameObject window = Child<UISprite>(terms.transform, "TermsWindow").gameObject;
			window.transform.localScale = Vector3.zero;
			title.m_TermsPopups = new[] { terms, window };
			title.m_CheckSprite = new[] { Child<UISprite>(window.transform, "Service"), Child<UISprite>(window.transform, "Privacy") };
			title.m_CheckSprite[0].spriteName = title.m_CheckSprite[1].spriteName = "racing_terms05";
			title.m_AgreeButton = Child<UISprite>(window.transform, "AgreeButton");
			title.m_AgreeButton.spriteName = "racing_terms07";
			title.m_AgreeLabel = Child<UILabel>(window.transform, "AgreeLabel");
			Fill(title);
		}
	}
}
