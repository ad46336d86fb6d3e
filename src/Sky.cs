/*
 * Keeps the sky under the camera horizontally each frame, at a fixed height and depth.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Sky : MonoBehaviour 
{
	public Transform mainCamera;

	private void Update()
	{
		var position = mainCamera.position;
		position.y = -60;
		position.z = 100;
		transform.position = position;		
	}
}
