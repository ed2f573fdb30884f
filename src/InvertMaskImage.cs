/*
 * An Image that sets its rendering material's stencil comparison to NotEqual each time the material
 * is requested.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvertMaskImage : Image
{

	public override Material materialForRendering
	{
		get
		{
			Material material = base.materialForRendering;
			material.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);

			return material;
		}
	}
}
