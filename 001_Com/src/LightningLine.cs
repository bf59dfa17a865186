using UnityEngine;


//Handle the deformation and basic behaviour of the lightning line
public class LightningLine : MonoBehaviour {
    /// <summary>
    /// Assigned in the inspector, or taken from this object in Awake when left empty.
    /// </summary>
    public LineRenderer lightningLine;
    public LineRenderer lightningGlow;
    public Transform endPoint;
    public Transform lightningHitEffect;



    //lightning setting
    public float lightningThickness = 1.5f;
    public float random = 1f;
    public float smoothness = 30;
    /// <summary>
    /// Points per world unit: a 200 unit bolt at 0.025 gets RoundToInt(5) = 5 segments, 6 vertices.
    /// </summary>
    public float meshDetailMultiplier = 0.025f;//the mesh detail of lightning dependson the distance between origin and end point

    //glow setting
    public float defaultGlowThickness = 50f;
    public float glowThicknessExpansionRange = 30f;

    public Vector3 lightningHitEffectOffset = new Vector3(0f, 0f, -10f);

    //basic behaviour
    public float defaultLightningLength = 100;
    private Transform thisTransform;

    void Awake() {
        if(lightningLine == null) {
            lightningLine = GetComponent<LineRenderer>();
        }

        //get cached transform for efficient calculation
        thisTransform = transform;
    }

    void OnEnable() {
        UpdateLightningLine();
    }

    void Update() {
        //check if the line renderer isn't visible then don't update line position
        if(!lightningLine.isVisible)
            return;

        //update the visual
        UpdateLightningLine();
    }

    /// <summary>
    /// Points are set in local space with +Z toward the end point, so the LookAt must run before
    /// they are placed.
    /// </summary>
    void UpdateLightningLine() {
        lightningLine.SetWidth(lightningThickness, lightningThickness);

        //apply LookAt function to the transform to make the lightning pointing at the endpoint
        float lightningLength = defaultLightningLength;
        if(endPoint != null) {
            thisTransform.LookAt(endPoint);
            lightningLength = Vector3.Distance(thisTransform.position, endPoint.position);
        }

        //use the distance (from origin to target) to calculate the lightning mesh detail.
        int meshDetail = Mathf.RoundToInt(lightningLength * meshDetailMultiplier);

        // With the defaults the glow width is picked each call between 20 and 80.
        float glowThickness = Random.Range(-glowThicknessExpansionRange, glowThicknessExpansionRange) + defaultGlowThickness;
        lightningGlow.SetWidth(glowThickness, glowThickness);

        //apply position to the line renderers
        lightningLine.SetPosition(0, Vector3.zero);
        lightningGlow.SetPosition(0, Vector3.zero);
        // Short bolts can round to zero segments; then the vertex counts and texture stay as they
        // were last set.
        if(meshDetail > 0) {
            lightningLine.SetVertexCount(meshDetail + 1);
            lightningGlow.SetVertexCount(2);

            //randomize the Offset of the lightning texture
            lightningLine.material.mainTextureOffset = new Vector2(Random.value, lightningLine.material.mainTextureOffset.y);

            //update the texture's tiling to fit the distance
            lightningLine.material.mainTextureScale = new Vector2(lightningLength / smoothness, lightningLine.material.mainTextureScale.y);

            //deform the direction of lightning mesh to create an arc
            float segment = lightningLength / meshDetail;
            // The last point sits exactly at the full length on the local Z axis so the bolt
            // always ends on the end point; only the points before it are jittered by up to
            // "random" on X and Y.
            for(int i = 1; i < meshDetail + 1; i++) {
                //first we deform the last point(which is also secondtolast point of glow) so the model position will follw the endpoint
                if(i == meshDetail) {
                    Vector3 lightningLastPosition = new Vector3(0, 0, lightningLength);
                    lightningLine.SetPosition(i, lightningLastPosition);
                    lightningGlow.SetPosition(1, lightningLastPosition);
                } else {
                    Vector3 lightningPosition = new Vector3(Random.Range(-random, random), Random.Range(-random, random), i * segment);
                    lightningLine.SetPosition(i, lightningPosition);
                }
            }
        }
    }

    /// <summary>
    /// The hit effect is only shown while the line is enabled; SetEndPointPosition turns it back
    /// on.
    /// </summary>
    void OnDisable() {
        if(lightningHitEffect != null)
            lightningHitEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs endPoint to be assigned. Moves the hit effect along with the end point, shifted by
    /// lightningHitEffectOffset.
    /// </summary>
    public void SetEndPointPosition(Vector3 newPosition) {
        endPoint.position = newPosition;
        if(lightningHitEffect != null) {
            if(!lightningHitEffect.gameObject.activeInHierarchy)
                lightningHitEffect.gameObject.SetActive(true);

            lightningHitEffect.position = endPoint.position + lightningHitEffectOffset;
        }
    }
}
