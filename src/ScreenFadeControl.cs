using UnityEngine;

public class ScreenFadeControl : MonoBehaviour
{
	public Material fadeMaterial;

	/// <summary>
	/// After the camera renders, draws a quad in orthographic 0–1 space over the whole screen in
	/// the material's colour.
	/// </summary>
	private void OnPostRender() {
		if(fadeMaterial != null) {
			fadeMaterial.SetPass(0);
			GL.PushMatrix();
			GL.LoadOrtho();
			GL.Color(fadeMaterial.color);
			GL.Begin(GL.QUADS);
			GL.Vertex3(0, 0, -12);
			GL.Vertex3(0, 1, -12);
			GL.Vertex3(1, 1, -12);
			GL.Vertex3(1, 0, -12);
			GL.End();
			GL.PopMatrix();
		}
	}
}
