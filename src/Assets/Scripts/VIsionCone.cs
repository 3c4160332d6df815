/*
 * Rebuilds a triangle mesh each frame, also in the editor, from the eye through the window's two
 * side points, stretched far beyond the window and flattened to one z plane; nothing is drawn
 * until both eye and window are set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VIsionCone : MonoBehaviour
{
      public Transform       eye;
      public Transform       window;
      public float           mConeZValue = -3f;

      MeshFilter              mf;
      Mesh                    cone;

      // Start is called before the first frame update
      void Start()
      {
            mf = GetComponent<MeshFilter>();
      }

      // Update is called once per frame
      void Update()
      {
            gameObject.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);

            if (eye == null || window == null)
                  return;

            if (cone == null)
                  cone = new Mesh();

            mf.mesh = cone;

            Vector3[] vertices    = new Vector3[3];
            
            vertices[0] = eye.position;
            // This is one unit left of the window in its local space, pushed 1000 times as far
            // from the eye: an eye at (0,0) and an edge at (1,2) give (1000,2000).
            vertices[1] = (window.TransformPoint(new Vector3(-1, 0, 0)) - eye.position) * 1000 + eye.position;
            vertices[2] = (window.TransformPoint(new Vector3(1, 0, 0)) - eye.position) * 1000 + eye.position;

            vertices[0][2] = mConeZValue;
            vertices[1][2] = mConeZValue;
            vertices[2][2] = mConeZValue;

            // Both windings are listed so the triangle is drawn whichever way it faces.
            int[] triangles  = { 0, 1, 2, 0, 2, 1};
            
            cone.vertices = vertices;
            cone.triangles = triangles;
      }
}
