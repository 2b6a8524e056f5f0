// Stand-in for NGUI's UILabel: a script holding the text it shows.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}
