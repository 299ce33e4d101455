// Stand-in for the 2D Toolkit text mesh: a component that holds its text; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : Component
{
	public string text = "";
}
