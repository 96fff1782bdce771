// Stand-in for the Amplify Color plug-in's camera effect (a renderer): it keeps its blend amount and
// lookup textures; nothing is drawn.
using UnityEngine;

public class AmplifyColorBase : MonoBehaviour
{
	public float BlendAmount;

	public Texture LutTexture;
}

public class AmplifyColorEffect : AmplifyColorBase
{
}
