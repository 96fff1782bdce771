using UnityEngine;

public class AnimatedGlow : MonoBehaviour
{
  public int tileAlongX; // x value between 0 and numberOfTilesOnTextureAlongX, 0 being far left on texture
  public int tileAlongY; // y value between 0 and numberOfTilesOnTextureAlongY, 0 being bottom on texture
  public int numberOfTilesOnTextureAlongX = 1; // how many tiles along the x the texture is divided up into
  public int numberOfTilesOnTextureAlongY = 1; // how many tiles along the y the texture is divided up into
  public float animationDurationInSeconds = 1.0f;
  public float animationOffset = 0.0f; // use this if you want it to start on a specific frame
  public bool useRandomOffset;
  public float animationOffsetRandomMax;
  public Gradient animationGradient = new Gradient();
  public bool isBillboard = true;
  public Camera cameraUsedForBillboarding;

  protected Transform cachedTransform;
  protected Transform cachedCameraTransform;
  protected Renderer cachedRenderer;
  protected MeshFilter cachedMeshFilter;
  protected Material glowMaterial;
  protected float elapsedTime;
  protected Mesh glowMesh;
  /// <summary>
  /// Update runs only while some camera sees the renderer.
  /// </summary>
  void OnBecameInvisible()
  {
    enabled = false;
  }

  void OnBecameVisible()
  {
    enabled = true;
  }

  public virtual void Start()
  {
    cachedTransform = transform;
    if (cameraUsedForBillboarding != null)
    {
      cachedCameraTransform = cameraUsedForBillboarding.transform;
    }
    else if (Camera.main != null)
    {
      cachedCameraTransform = Camera.main.transform;
    }

    cachedRenderer = renderer;
    cachedMeshFilter = GetComponent<MeshFilter>();
    // .mesh and .material give this object its own copies, so changing tint and UVs leaves other
    // users of the assets untouched.
    glowMesh = cachedMeshFilter.mesh;
    glowMaterial = cachedRenderer.material;

    if (useRandomOffset)
    {
      elapsedTime = Random.Range(animationOffset, animationOffsetRandomMax);
    }
    else
    {
      elapsedTime = animationOffset;
    }
    
    // One Update sets the first color and tile, then the component stays off until OnBecameVisible
    // enables it.
    Update();
    enabled = false;
  }

  public virtual void Update()
  {
    elapsedTime += Time.smoothDeltaTime;

    // Wraps time into [0, duration). The duration must be positive, or the result is NaN.
    elapsedTime = elapsedTime % animationDurationInSeconds;


    float normalizedTime = elapsedTime / animationDurationInSeconds;

    Color currentColor = animationGradient.Evaluate( normalizedTime );
    glowMaterial.SetColor("_TintColor", currentColor);
    glowMaterial.SetColor("_TintColor2", currentColor);

    if (isBillboard)
    {

      if (cachedCameraTransform != null)
      {
        //face rotation to camera rotation
        cachedTransform.LookAt(cachedCameraTransform);
      }
    }

    //set UV to be on the proper tile square of the texture
    float tileWidth = 1.0f / numberOfTilesOnTextureAlongX;
    float tileHeight = 1.0f / numberOfTilesOnTextureAlongY;

    // For example, 4 columns with tileAlongX 2 gives width 0.25 and offset 0.5.
    float gridOffsetX = tileAlongX * tileWidth;
    // Rows are flipped, so tileAlongY 0 is the top row. For example, with 4 rows, tileAlongY 0
    // gives offset 0.75.
    float gridOffsetY = (numberOfTilesOnTextureAlongY - 1 - tileAlongY) * tileHeight;

    //change UVs to be where we want
    glowMaterial.mainTextureOffset = new Vector2(gridOffsetX, gridOffsetY);
    glowMaterial.mainTextureScale = new Vector2(tileWidth, tileHeight);

    cachedRenderer.sharedMaterial = glowMaterial;
  }
}
