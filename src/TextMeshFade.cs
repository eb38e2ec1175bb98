/*
 * Fades four text meshes in from transparent to opaque each time the object is enabled, keeping
 * each mesh's RGB colour and changing only its alpha.
 */
using UnityEngine;

public class TextMeshFade : MonoBehaviour
{
	public TextMesh topMesh;
	public TextMesh topBackMesh;
	public TextMesh bottomMesh;
	public TextMesh bottomBackMesh;

	void OnEnable()
	{
        ShowInfo();
	}

	void ShowInfo()
	{
		// Alpha is reset to 0 first, so every enable replays the full fade even if an earlier fade
		// had finished.
		topMesh.color = new Color(topMesh.color.r, topMesh.color.g, topMesh.color.b, 0);
		topBackMesh.color = new Color(topBackMesh.color.r, topBackMesh.color.g, topBackMesh.color.b, 0);

		bottomMesh.color = new Color(bottomMesh.color.r, bottomMesh.color.g, bottomMesh.color.b, 0);
		bottomBackMesh.color = new Color(bottomBackMesh.color.r, bottomBackMesh.color.g, bottomBackMesh.color.b, 0);

        StartCoroutine(ShowingInfo());
	}

	System.Collections.IEnumerator ShowingInfo()
	{

		// Only the top mesh is checked: all four start at 0 and step by the same amount, so they
		// reach 1 on the same frame.
		while (topMesh.color.a < 1)
		{
            // MoveTowards adds 0.5 per unscaled second and stops at 1, so the fade lasts about two
            // real seconds, even when timeScale is 0.
            topMesh.color = new Color(topMesh.color.r, topMesh.color.g, topMesh.color.b, Mathf.MoveTowards(topMesh.color.a, 1, Time.unscaledDeltaTime * 0.5f));
			topBackMesh.color = new Color(topBackMesh.color.r, topBackMesh.color.g, topBackMesh.color.b, Mathf.MoveTowards(topBackMesh.color.a, 1, Time.unscaledDeltaTime * 0.5f));

			bottomMesh.color = new Color(bottomMesh.color.r, bottomMesh.color.g, bottomMesh.color.b, Mathf.MoveTowards(bottomMesh.color.a, 1, Time.unscaledDeltaTime * 0.5f));
			bottomBackMesh.color = new Color(bottomBackMesh.color.r, bottomBackMesh.color.g, bottomBackMesh.color.b, Mathf.MoveTowards(bottomBackMesh.color.a, 1, Time.unscaledDeltaTime * 0.5f));

			yield return new WaitForEndOfFrame();
        }		
	}
}
