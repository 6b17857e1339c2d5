/*
 * Holds three mutable float components that start at zero; sprites share instances, so component
 * changes persist.
 */
namespace Aurora
{
	public class Vector
	{
		private float x;
		private float y;
		private float z;

		public Vector()
		{
			this.x = this.y = this.z = 0.0f;
		}

		public float X
		{
			get { return this.x; }
			set { this.x = value; }
		}
		public float Y
		{
			get { return this.y; }
			set { this.y = value; }
		}
		public float Z
		{
			get { return this.z; }
			set { this.z = value; }
		}
	}
}
