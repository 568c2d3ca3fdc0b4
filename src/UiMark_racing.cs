using UnityEngine;

public class UiMark_racing : UiMark {
    protected override void Update() {
        var worldPos = targetTr.position + Vector3.up * markOffsetY;
        var screenPos = cam.WorldToScreenPoint(worldPos);
        // Converts screen pixels to canvas offsets from the centre and clamps them to 90% of the
        // half width and height in canvas units, so the mark stays pinned inside the screen edge.
        var x = Mathf.Clamp((screenPos.x - halfScreenW)*resolRatioInverseX, -(halfScreenW * resolRatioInverseX * 0.9f), (halfScreenW * resolRatioInverseX * 0.9f));
        var y = Mathf.Clamp((screenPos.y - halfScreenH) * resolRatioInverseY, -(halfScreenH * resolRatioInverseY * 0.9f), (halfScreenH * resolRatioInverseY * 0.9f));
        tr.localPosition = new Vector3(x, y, 0);
    }
}
