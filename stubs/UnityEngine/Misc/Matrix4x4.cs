// Stand-in for Unity's Matrix4x4 (engine absent here): affine transforms as Transform.localToWorldMatrix gives them.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		// m[row, column] as mRC.
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f }; } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			float x = q.x, y = q.y, z = q.z, w = q.w;
			return new Matrix4x4
			{
				m00 = (1f - 2f * (y * y + z * z)) * s.x, m01 = 2f * (x * y - z * w) * s.y, m02 = 2f * (x * z + y * w) * s.z, m03 = pos.x,
				m10 = 2f * (x * y + z * w) * s.x, m11 = (1f - 2f * (x * x + z * z)) * s.y, m12 = 2f * (y * z - x * w) * s.z, m13 = pos.y,
				m20 = 2f * (x * z - y * w) * s.x, m21 = 2f * (y * z + x * w) * s.y, m22 = (1f - 2f * (x * x + y * y)) * s.z, m23 = pos.z,
				m33 = 1f
			};
		}

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}
	}
}
