// Stand-in for the SVG Importer asset (SVGImporter): SVGRenderer, a plain component; nothing is drawn.
using UnityEngine;

namespace SVGImporter
{
	public class SVGRenderer : MonoBehaviour
	{
	}
}
