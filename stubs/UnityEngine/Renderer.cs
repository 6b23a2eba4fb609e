// Stand-in for the Unity engine (UnityEngine): Renderer, the base of the renderers; it holds materials, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool engineEnabled = true;
		Material engineMaterial;
		int engineSortingOrder;

		public bool enabled
		{
			get { return engineEnabled; }
			set { engineEnabled = value; }
		}

		public Material sharedMaterial
		{
			get { return engineMaterial; }
			set { engineMaterial = value; }
		}

		/// <summary>As Unity: the first get copies the shared material for this renderer, which uses the copy from then on.</summary>
		public Material material
		{
			get
			{
				if (engineMaterial != null && !ReferenceEquals(engineMaterial.engineOwner, this))
				{
					engineMaterial = new Material(engineMaterial);
					engineMaterial.name += " (Instance)";
					engineMaterial.engineOwner = this;
				}
				return engineMaterial;
			}
			set { engineMaterial = value; }
		}

		public int sortingOrder
		{
			get { return engineSortingOrder; }
			set { engineSortingOrder = value; }
		}

		/// <summary>A unit box at the object's position, scaled by its world scale.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(System.Math.Abs(scale.x), System.Math.Abs(scale.y), System.Math.Abs(scale.z)));
			}
		}
	}
}
