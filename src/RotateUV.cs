/*
 * Each frame advances an angle by Speed degrees per second and passes it in radians to the
 * material's _Angle shader property.
 */
using UnityEngine;

public class RotateUV : MonoBehaviour {

	public MeshRenderer m_Renderer;	//旋转对象的renderer

	private float m_Angle;			//旋转的角度

	public float Speed = 10f;		//旋转的速度

	void Start() {
		if (m_Renderer == null)
		{
			m_Renderer = gameObject.GetComponent<MeshRenderer>();
		}
	}

	void Update()
	{
		m_Angle += Time.deltaTime * Speed;
		// The angle resets to 0 instead of having 360 subtracted, so any overshoot past 360 is
		// dropped.
		if (m_Angle >= 360)
		{
			m_Angle = 0;
		}
		// 设置当前旋转的角度
		m_Renderer.material.SetFloat("_Angle", m_Angle * Mathf.Deg2Rad);
	}
}
