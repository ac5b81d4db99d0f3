using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cutting tool, on the main camera. A drag shows the blade under the pointer; the release cuts
/// every mesh that the line from the press to the release crosses, as the camera sees it.
/// </summary>
public class CalnelixCutter : MonoBehaviour {

	public GameObject cutterObject;

	private Vector3 mMouseDownPosition;
	private Vector3 mMouseUpPosition;
	private bool mIsCutting = false;

	// Update is called once per frame; a disabled cutter (pause, level end) gets none.
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			mMouseDownPosition = getPointerWorldPosition();
			mIsCutting = true;
			cutterObject.active = true;
		}
		if(mIsCutting && Input.GetMouseButton(0))
		{
			cutterObject.transform.position = getPointerWorldPosition();
		}
		if(mIsCutting && Input.GetMouseButtonUp(0))
		{
			mMouseUpPosition = getPointerWorldPosition();
			mIsCutting = false;
			tryToSplitObject();
			cutterObject.active = false;
		}
	}

	/// <summary>
	/// The pointer taken to the camera's plane.
	/// </summary>
	private Vector3 getPointerWorldPosition()
	{
		return Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
	}

	public void setMouseUpAndDownPosition(Vector3 _mouseUpPosition, Vector3 _mouseDownPosition)
	{
		mMouseUpPosition = _mouseUpPosition;
		mMouseDownPosition = _mouseDownPosition;
	}

	/// <summary>
	/// While the blade is out, splits every mesh the cut line crosses (in x and y, the camera
	/// looking along z). A line of no length, a tap, cuts nothing.
	/// </summary>
	public void tryToSplitObject()
	{
		Vector3 direction = mMouseUpPosition - mMouseDownPosition;
		if(!cutterObject.active || (direction.x == 0 && direction.y == 0))
			return;

		// Normal of the plane through the line, along the camera's view.
		Vector3 normal = new Vector3(-direction.y, direction.x, 0);
		foreach(Object found in FindSceneObjectsOfType(typeof(MeshFilter)))
		{
			MeshFilter meshFilter = (MeshFilter)found;
			if(meshFilter.gameObject != cutterObject && meshFilter.mesh != null && lineCrossesMesh(meshFilter))
				splitObject(meshFilter, normal);
		}
	}

	private static Vector3 toWorld(Transform _transform, Vector3 _vertex)
	{
		return _transform.position + Vector3.Scale(_transform.localScale, _vertex);
	}

	/// <summary>
	/// Which side of the line a point lies, in x and y.
	/// </summary>
	private static float cross(Vector3 _origin, Vector3 _a, Vector3 _b)
	{
		return (_a.x - _origin.x) * (_b.y - _origin.y) - (_a.y - _origin.y) * (_b.x - _origin.x);
	}

	private static bool segmentsCross(Vector3 _p1, Vector3 _p2, Vector3 _q1, Vector3 _q2)
	{
		return (cross(_q1, _q2, _p1) > 0) != (cross(_q1, _q2, _p2) > 0) && (cross(_p1, _p2, _q1) > 0) != (cross(_p1, _p2, _q2) > 0);
	}

	private static bool insideTriangle(Vector3 _p, Vector3 _a, Vector3 _b, Vector3 _c)
	{
		float d1 = cross(_a, _b, _p);
		float d2 = cross(_b, _c, _p);
		float d3 = cross(_c, _a, _p);
		return !((d1 < 0 || d2 < 0 || d3 < 0) && (d1 > 0 || d2 > 0 || d3 > 0));
	}

	/// <summary>
	/// True when the line enters one of the mesh's triangles: it crosses an edge or ends inside.
	/// </summary>
	private bool lineCrossesMesh(MeshFilter _meshFilter)
	{
		Vector3[] vertices = _meshFilter.mesh.vertices;
		int[] triangles = _meshFilter.mesh.triangles;
		for(int i = 0; i + 2 < triangles.Length; i += 3)
		{
			Vector3 a = toWorld(_meshFilter.transform, vertices[triangles[i]]);
			Vector3 b = toWorld(_meshFilter.transform, vertices[triangles[i + 1]]);
			Vector3 c = toWorld(_meshFilter.transform, vertices[triangles[i + 2]]);
			if(segmentsCross(mMouseDownPosition, mMouseUpPosition, a, b) || segmentsCross(mMouseDownPosition, mMouseUpPosition, b, c)
			   || segmentsCross(mMouseDownPosition, mMouseUpPosition, c, a) || insideTriangle(mMouseDownPosition, a, b, c))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Replaces the object by two, one on each side of the plane, each holding the triangles on its
	/// side; a triangle that straddles the plane is cut at it. Both keep the original's position,
	/// material and rigidbody.
	/// </summary>
	private void splitObject(MeshFilter _meshFilter, Vector3 _normal)
	{
		Mesh mesh = _meshFilter.mesh;
		bool hasUV = mesh.uv.Length == mesh.vertices.Length;
		float[] sides = new float[mesh.vertices.Length];
		for(int i = 0; i < sides.Length; i++)
			sides[i] = Vector3.Dot(_normal, toWorld(_meshFilter.transform, mesh.vertices[i]) - mMouseDownPosition);

		List<Vector3>[] pieceVertices = new List<Vector3>[]{new List<Vector3>(), new List<Vector3>()};
		List<Vector2>[] pieceUV = new List<Vector2>[]{new List<Vector2>(), new List<Vector2>()};
		for(int i = 0; i + 2 < mesh.triangles.Length; i += 3)
		{
			int[] corner = new int[]{mesh.triangles[i], mesh.triangles[i + 1], mesh.triangles[i + 2]};
			int positives = 0;
			int negatives = 0;
			foreach(int index in corner)
			{
				if(sides[index] > 0) positives++;
				else if(sides[index] < 0) negatives++;
			}
			// A triangle on one side goes whole to that piece; one lying in the plane to none.
			if(positives == 0 || negatives == 0)
			{
				int piece = negatives == 0 ? 0 : 1;
				if(positives + negatives > 0)
					foreach(int index in corner)
						addVertex(pieceVertices[piece], pieceUV[piece], mesh.vertices[index], hasUV ? mesh.uv[index] : Vector2.zero);
				continue;
			}

			// The lone corner is the one on its own side; the corners keep their winding order.
			int lone = 0;
			for(int k = 0; k < 3; k++)
				if((sides[corner[k]] > 0) == (positives == 1)) lone = k;
			int a = corner[lone];
			int b = corner[(lone + 1) % 3];
			int c = corner[(lone + 2) % 3];
			float tB = sides[a] / (sides[a] - sides[b]);
			float tC = sides[a] / (sides[a] - sides[c]);
			Vector3 ab = mesh.vertices[a] + (mesh.vertices[b] - mesh.vertices[a]) * tB;
			Vector3 ac = mesh.vertices[a] + (mesh.vertices[c] - mesh.vertices[a]) * tC;
			Vector2 uvA = hasUV ? mesh.uv[a] : Vector2.zero;
			Vector2 uvB = hasUV ? mesh.uv[b] : Vector2.zero;
			Vector2 uvC = hasUV ? mesh.uv[c] : Vector2.zero;
			Vector2 uvAB = uvA + (uvB - uvA) * tB;
			Vector2 uvAC = uvA + (uvC - uvA) * tC;

			int lonePiece = sides[a] > 0 ? 0 : 1;
			List<Vector3> vertices = pieceVertices[lonePiece];
			List<Vector2> uv = pieceUV[lonePiece];
			addVertex(vertices, uv, mesh.vertices[a], uvA);
			addVertex(vertices, uv, ab, uvAB);
			addVertex(vertices, uv, ac, uvAC);
			vertices = pieceVertices[1 - lonePiece];
			uv = pieceUV[1 - lonePiece];
			addVertex(vertices, uv, ab, uvAB);
			addVertex(vertices, uv, mesh.vertices[b], uvB);
			addVertex(vertices, uv, mesh.vertices[c], uvC);
			addVertex(vertices, uv, ab, uvAB);
			addVertex(vertices, uv, mesh.vertices[c], uvC);
			addVertex(vertices, uv, ac, uvAC);
		}

		// A plane that only touches the mesh leaves it whole.
		if(pieceVertices[0].Count == 0 || pieceVertices[1].Count == 0)
			return;

		GameObject original = _meshFilter.gameObject;
		for(int piece = 0; piece < 2; piece++)
		{
			GameObject pieceObject = new GameObject(original.name + "_" + (piece + 1));
			pieceObject.transform.position = original.transform.position;
			pieceObject.transform.localScale = original.transform.localScale;

			Mesh pieceMesh = new Mesh();
			pieceMesh.vertices = pieceVertices[piece].ToArray();
			pieceMesh.uv = pieceUV[piece].ToArray();
			int[] triangles = new int[pieceMesh.vertices.Length];
			for(int i = 0; i < triangles.Length; i++)
				triangles[i] = i;
			pieceMesh.triangles = triangles;
			pieceObject.AddComponent<MeshFilter>().mesh = pieceMesh;

			if(original.renderer)
				pieceObject.AddComponent<MeshRenderer>().material = original.renderer.material;
			if(original.rigidbody)
				pieceObject.AddComponent<Rigidbody>().isKinematic = original.rigidbody.isKinematic;
		}
		Destroy(original);
	}

	private static void addVertex(List<Vector3> _vertices, List<Vector2> _uv, Vector3 _vertex, Vector2 _vertexUV)
	{
		_vertices.Add(_vertex);
		_uv.Add(_vertexUV);
	}
}
