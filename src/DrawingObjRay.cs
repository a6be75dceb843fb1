/*
 * Each frame, casts a ray of up to 10 units from this object toward target. When the hit
 * collider's object is imgTarget, it samples the hit texture at the hit UV. An alpha of zero or
 * less deactivates target, sets bIsTri and sends RayObjSet up the hierarchy to DrawingObjCtrl.
 */
using UnityEngine;

public class DrawingObjRay : MonoBehaviour {
    // 레이를 쏴서 hit된 gameObject가 imgTarget과 동일하면 imgTarget의 text의 alpha값을 체크해서
    // 아예 없으면 target을 비활성화하고 
    // 있으면 다음 프레임에서 레이를 다시 쏘고 체크함

    public GameObject target;
    public GameObject imgTarget;
    private MeshCollider imgCollider; // hitinfo.Collider
    private Renderer imgRenderer; // imgRenderer = imgTarget.Renderer
    public Material imgMat; // imgMat = imgRenderer.material
    public bool bIsTri;

    void Start() {
        if (target == null) { return; }
        if (imgTarget != null) {
            // Start replaces imgMat with imgTarget's renderer material. If imgTarget is
            // unassigned, imgMat keeps whatever was set on it, and a null imgMat makes Update
            // return before sampling.
            imgMat = imgTarget.GetComponent<Renderer>().material;
        }
    }

    void Update() {
        if (target == null) { return; }
        Vector3 dir = target.transform.position - transform.position;
        dir.Normalize();
        RaycastHit hitInfo;
        bool isHit = Physics.Raycast(transform.position, dir, out hitInfo, 10f);
        if (isHit) {
            if (hitInfo.collider.gameObject.Equals(imgTarget)) {
                if (imgMat == null) { return; }
                if (imgCollider == null) {
                    imgCollider = hitInfo.collider as MeshCollider;
                }

                if (imgRenderer == null) {
                    imgRenderer = hitInfo.transform.GetComponent<Renderer>();
                }

                Texture2D tex = imgRenderer.material.mainTexture as Texture2D;
                Vector2 pixelUv = hitInfo.textureCoord;

                // Scales the 0..1 UV to pixel indices: UV (0.25, 0.5) on a 512x256 texture reads
                // pixel (128, 128).
                pixelUv.x *= tex.width;
                pixelUv.y *= tex.height;
                // alpha값 확인하는 코드 시작

                if (tex.GetPixel((int)pixelUv.x, (int)pixelUv.y).a <= 0) {
                    target.SetActive(false);
                    bIsTri = true;
                    SendMessageUpwards("RayObjSet");
                    return;
                }
            }
            else {

            }
        }
        else {

        }
    }
}
