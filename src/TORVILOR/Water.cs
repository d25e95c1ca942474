/*
 * Builds a flat, centered grid mesh for a water surface, writes the wave settings into its shared
 * material, and keeps a second camera that renders the scene behind the water into a texture for
 * the material. Awake builds the mesh, reads the material before ResetWave writes to it, moves the
 * object to the Water layer and turns on depth textures for the main camera. Update lazily finds
 * or creates the refraction camera, gives it a render texture, copies the main camera's pose and
 * binds the texture every frame. OnDestroy frees the mesh, the texture and the camera object.
 */
using UnityEngine;
namespace TORVILOR {
	[ExecuteInEditMode]
	public class Water : MonoBehaviour {
		public int TileWidth = 10;
		public int TileHeight = 10;
		public float TileScale = 1;

		public float WaveDirection;//deg
		public float WaveAmplitude = 2;
		public float WaveFrequency = 1;
		public float WaveSteepness = 10;
		public float WaveSpeed = 1;

		/// <summary>
		/// Scales the main camera's pixel size for the refraction texture. A value of 0.5 on a
		/// 1920x1080 view gives 960x540.
		/// </summary>
		public float RenderTexturePrecision = 1;

		protected Camera mRefractionCamera;

		protected Material mMaterial;
		void Awake ()
		{
			ResetMesh();

			// Must run before ResetWave, which writes nothing while mMaterial is unset.
			mMaterial = GetComponent<MeshRenderer>().sharedMaterial;

			ResetWave();

			// The refraction camera drops this layer from its culling mask, so the water stays out
			// of its own refraction texture.
			gameObject.layer = LayerMask.NameToLayer("Water");

			if(Camera.main != null){
				Camera.main.depthTextureMode |= DepthTextureMode.Depth;
			}
		}

		void OnDestroy()
		{
			var filter = GetComponent<MeshFilter>();
			if(filter && filter.sharedMesh){
				UnityEngine.Object.DestroyImmediate(filter.sharedMesh);
			}
			if(mRefractionCamera){
				UnityEngine.Object.DestroyImmediate(mRefractionCamera.targetTexture);
				UnityEngine.Object.DestroyImmediate(mRefractionCamera.gameObject);
			}
		}

		public void ResetMesh()
		{
			var filter = GetComponent<MeshFilter>();
			if(filter == null){
				filter = gameObject.AddComponent<MeshFilter>();
			}
			
			
			Vector3[] verts;
			Vector2[] uvs;
			int[] triangles;


			// A grid of quads has one more vertex per side than tiles. A 10x10 grid gives 11*11 =
			// 121 vertices and 10*10*6 = 600 indices.
			int numVertices = (TileHeight + 1) * (TileWidth + 1);

			verts = new Vector3[numVertices];
			triangles = new int[TileWidth * TileHeight * 6];
			uvs = new Vector2[numVertices];

			// UV step per grid column and row, so the UVs span 0 to 1. With a width of 10 the step
			// is 0.1.
			Vector2 halfUV = new Vector2(1F / TileWidth, 1F / TileHeight);

			Vector3 size = new Vector3(TileWidth, 0, TileHeight) * TileScale;
			
			// Centers the grid on the object: width 10 at scale 1 spans -5 to 5.
			Vector3 half = -size / 2;
			
			// Setup vertices.
			for( int i = 0; i < numVertices; i++ ) {
				// Vertices are row-major. With width 10, i = 12 gives x = 1 and z = 1.
				int x = i % (TileWidth + 1);
				int z = i / (TileWidth + 1);
				verts[i] = half + new Vector3(x * TileScale, 0, z * TileScale);
				uvs[i] = new Vector2( x * halfUV.x, z * halfUV.y);
			}
			
			// Setup indices.
			int index = 0;
			
			for( int z = 0; z < TileHeight; z++ ) {
				// First vertex of row z. It advances by one per quad to that quad's lower-left
				// corner.
				int zIndex = z * ( TileWidth + 1 );
				for( int x = 0; x < TileWidth; x++ ) {
					//two triangles based on 0,1,2,...7,8,9...
					triangles[index++] = zIndex;
					// TileWidth + 1 is the vertex above and TileWidth + 2 the vertex above-right.
					// With width 10 the first quad uses 0, 12, 1 and 0, 11, 12.
					triangles[index++] = zIndex + TileWidth + 2;
					triangles[index++] = zIndex + 1;

					triangles[index++] = zIndex;
					triangles[index++] = zIndex + TileWidth + 1;
					triangles[index++] = zIndex + TileWidth + 2;

					++zIndex;
				}
			}


			// Create new mesh.
			if( !filter.sharedMesh ) {
				// A new mesh is created only when none exists; an existing one is cleared and
				// refilled.
				filter.sharedMesh = new Mesh();
			}
			// Remove old mesh info.
			filter.sharedMesh.Clear();
			filter.sharedMesh.name = "_flat";
			
			// Set the data.
			filter.sharedMesh.vertices = verts;
			filter.sharedMesh.uv = uvs;
			filter.sharedMesh.triangles = triangles;
			
			// Recalculate the normals.
			filter.sharedMesh.RecalculateNormals();
		}

		public void ResetWave(){
			if(mMaterial){
				// Converts the direction from degrees to a vector scaled by 0.1: 90 gives (0.1, 0)
				// and 0 gives (0, 0.1). Only the first wave component carries values.
				float x = Mathf.Sin(Mathf.Deg2Rad * WaveDirection) * 0.1F;
				float y = Mathf.Cos(Mathf.Deg2Rad * WaveDirection) * 0.1F;
				mMaterial.SetVector("_GDirectionAB", new Vector4(x, y, 0, 0));
				mMaterial.SetVector("_GDirectionCD", new Vector4(0, 0, 0, 0));

				mMaterial.SetVector("_GAmplitude", new Vector4(WaveAmplitude, 0, 0, 0));
				mMaterial.SetVector("_GFrequency", new Vector4(WaveFrequency, 0, 0, 0));
				mMaterial.SetVector("_GSteepness", new Vector4(WaveSteepness, 0, 0, 0));
				mMaterial.SetVector("_GSpeed", new Vector4(WaveSpeed, 0, 0, 0));
			}
		}

		public void ResetRefractionTexture(){
			// Needs Camera.main and mRefractionCamera to be set, which Update ensures before
			// calling. The texture has a 24-bit depth buffer.
			RenderTexture rt = new RenderTexture(Mathf.FloorToInt(Camera.main.pixelWidth * RenderTexturePrecision), 
				Mathf.FloorToInt(Camera.main.pixelHeight * RenderTexturePrecision), 24);
			// DontSave keeps the texture out of the saved scene, so OnDestroy destroys it
			// explicitly.
			rt.hideFlags = HideFlags.DontSave;
			mRefractionCamera.targetTexture = rt;

			mRefractionCamera.Render();
		}

		void Update(){
			Camera camera = Camera.main;
			if(camera == null){return;}
			if(mRefractionCamera == null){
				// A name derived from this object lets a camera already in the scene be reused
				// instead of duplicated.
				string name = gameObject.name + "______torvilor_refraction_camera";
				GameObject camera_obj = GameObject.Find(name);
				if(camera_obj != null){
					mRefractionCamera = camera_obj.GetComponent<Camera>();
					// An object with that name but no Camera is removed so a new one can be built
					// under the same name.
					if(mRefractionCamera == null){
						UnityEngine.Object.DestroyImmediate(camera_obj);
						camera_obj = null;
					}
				}
				if(mRefractionCamera == null){
					camera_obj = new GameObject(name);
					mRefractionCamera = camera_obj.AddComponent<Camera>();
					mRefractionCamera.clearFlags = camera.clearFlags;
					mRefractionCamera.renderingPath = RenderingPath.Forward;
					// Clears the Water layer bit so the water surface is not drawn into its own
					// refraction.
					mRefractionCamera.cullingMask = (mRefractionCamera.cullingMask & (~(1 << LayerMask.NameToLayer("Water"))));
					mRefractionCamera.fieldOfView = camera.fieldOfView;
					mRefractionCamera.nearClipPlane = camera.nearClipPlane;
					mRefractionCamera.farClipPlane = camera.farClipPlane;
				}
			}
			
			// The texture is created once and is not resized if the main camera's size changes
			// later.
			if(mRefractionCamera.targetTexture == null){
				ResetRefractionTexture();
			}

			// Matching the main camera's pose each frame keeps the refraction image aligned with
			// the main view.
			mRefractionCamera.transform.position = camera.transform.position;
			mRefractionCamera.transform.rotation = camera.transform.rotation;

			// Binds the texture every frame, skipping the step while the material is missing.
			if(mRefractionCamera && mRefractionCamera.targetTexture && mMaterial){
				mMaterial.SetTexture("_RefractionTex", mRefractionCamera.targetTexture);
			}
		}

		


	}
}
