/*
 * Gives the camera it sits on its own fog and ambient light. OnPreRender saves the global
 * RenderSettings and applies this component's values, and OnPostRender restores the saved ones, so
 * other cameras render with the global settings. ExecuteInEditMode also applies this in the
 * editor.
 */
using UnityEngine;
[ExecuteInEditMode]
public class SetFogSettings : MonoBehaviour
{
	// 设置雾效。
	public bool fog;
	public Color fogColor;
	public float fogDensity;
	public FogMode fogMode;
	public float fogStartDistance;
	public float fogEndDistance;
	public Color ambientLight;

	/// <summary>
	/// Holds the global values between OnPreRender and OnPostRender.
	/// </summary>
	private bool oldFog;
	private Color oldFogColor;
	private float oldFogDensity;
	private FogMode oldFogMode;
	private float oldFogStartDistance;
	private float oldFogEndDistance;
	private Color oldAmbientLight;

	void OnPreRender()
	{
		// Store render data
		oldFog = RenderSettings.fog;
		oldFogColor = RenderSettings.fogColor;
		oldFogDensity = RenderSettings.fogDensity;
		oldFogMode = RenderSettings.fogMode;
		oldFogStartDistance = RenderSettings.fogStartDistance;
		oldFogEndDistance = RenderSettings.fogEndDistance;
		oldAmbientLight = RenderSettings.ambientLight;

		// Set custom settings
		RenderSettings.fog = fog;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogStartDistance = fogStartDistance;
		RenderSettings.fogEndDistance = fogEndDistance;
		RenderSettings.ambientLight = ambientLight;
	}

	void OnPostRender()
	{
		// Restore render data
		RenderSettings.fog = oldFog;
		RenderSettings.fogColor = oldFogColor;
		RenderSettings.fogDensity = oldFogDensity;
		RenderSettings.fogMode = oldFogMode;
		RenderSettings.fogStartDistance = oldFogStartDistance;
		RenderSettings.fogEndDistance = oldFogEndDistance;
		RenderSettings.ambientLight = oldAmbientLight;
	}
}
