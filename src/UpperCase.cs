/*
 * Keeps a label's text in upper case, re-converting it whenever the text differs from the last
 * stored copy.
 */
using UnityEngine;

public class UpperCase : MonoBehaviour {

    public UILabel m_Label;
    private string m_Text;

    private void Start()
    {
        if (m_Label == null)
            m_Label = GetComponent<UILabel>();
    }

    private void Update()
    {
        if (m_Text != m_Label.text)
        {
            m_Label.text = m_Label.text.ToUpper();
            m_Text = m_Label.text;
        }
    }
}
