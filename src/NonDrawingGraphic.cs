using UnityEngine.UI;

/// <summary>
/// Graphic with no mesh or material, so it can take raycasts without drawing anything.
/// </summary>
public class NonDrawingGraphic : Graphic
{
	public override void SetMaterialDirty() { return; }
	public override void SetVerticesDirty() { return; }

	/// Probably not necessary since the chain of calls `Rebuild()`->`UpdateGeometry()`->`DoMeshGeneration()`->`OnPopulateMesh()` won't happen; so here really just as a fail-safe.
	protected override void OnPopulateMesh(VertexHelper vh) { vh.Clear(); return; }
}
