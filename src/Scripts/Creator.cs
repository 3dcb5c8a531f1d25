/*
 * Drives a build-placement preview that each frame follows target, snapped to a grid and turned to
 * the slider angle, and shows material On or Of by canbuild. UpdateObj2 starts a placement from a
 * prefab and adds the trigger collider whose callbacks set canbuild and FloorBuild. CreateObj
 * commits obj, and CancelCreate or DeleteNonBuildOnject abandon it. All three run the same reset
 * and destroy that collider. Buttons and slider are shown or hidden by scaling between zero and
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Creator : MonoBehaviour
{
  public AudioSource soundBuild;
  private float fbGridSize;
  public ItemType objtype;
  public GameObject obj;
  public Transform plrtr;
  public Transform target;
  public Material On;
  public Material Of;
  GameController gc;
  /// <summary>
  /// Grid step used to snap the preview, set to fbGridSize * k in UpdateObj.
  /// </summary>
  float tk;
  float tkr;
  MeshFilter rend;
  MeshRenderer RendMesh;
  Slider slide;
  public Vector3 offsetPosition;
  public Vector3 offsetRotation;
  public Vector3 offsetScale;

  public ItemType type;
  public bool canbuild;
  Vector3 closerObj;
  public bool findparent;
  /// <summary>
  /// None after a commit or cancel. Normal and OnlyFloorCraft come from UpdateObj2 and decide
  /// whether the preview floats freely or must sit on a CreatorMeshPlace.
  /// </summary>
  public buildMode buildMode;
  public bool FloorBuild;
  public bool buildNow;
  int tmpk;
  // Use this for initialization
  void Awake()
  {
    transform.localScale = new Vector3(0f, 0f, 0f);
    gc = GameObject.Find("GameController").GetComponent<GameController>();
    gc.btnCreator.transform.localScale = new Vector3(0f, 0f, 0f);
    gc.Slider.transform.localScale = new Vector3(0f, 0f, 0f);
    fbGridSize = gc.fbGridSize;
    tk = fbGridSize * 2;
    tkr = 45f;
    rend = GetComponent<MeshFilter>();
    RendMesh = GetComponent<MeshRenderer>();
    slide = GameController.Instance.Slider.GetComponent<Slider>();
    objtype = ItemType.Fists;
  }
  /// <summary>
  /// With fbGridSize 0.5 and k 2, tk is 1, so a target x of 2.6 rounds to 3. A slider value of 2
  /// gives a yaw of 90 degrees plus offsetRotation.y.
  /// </summary>
  void UpdateObj(ItemType it, Transform tr, int k = 2)
  {
    tk = fbGridSize * k;
    tr.eulerAngles = new Vector3(offsetRotation.x, slide.value * 45f + offsetRotation.y, offsetRotation.z);

    tr.position = new Vector3(Mathf.Round(target.position.x / tk) * tk,
                              Mathf.Round(target.position.y / tk) * tk,
                              Mathf.Round(target.position.z / tk) * tk);
    // Outside floor-only mode the preview drops onto whatever the downward ray hits, raised by
    // half its render bounds so its base rests on the hit point, and then gets the prefab offset.
    if (buildMode != buildMode.OnlyFloorCraft)
    {
      RaycastHit hit;
      if (Physics.Raycast(tr.position, Vector3.down, out hit))
      {
        tr.localPosition = new Vector3(tr.localPosition.x, hit.point.y + RendMesh.bounds.extents.y, tr.localPosition.z);
      }
      tr.position += offsetPosition;
    }
    // Set every frame. CreateObj and the cancel paths clear it, so the next canBuild call, which
    // Update runs before this, hides the confirm button.
    buildNow = true;
  }

  /// <summary>
  /// Shows a CreatorMeshPlace's renderer and collider when one of its meshes matches the preview
  /// mesh's name, and hides them otherwise. The break stops a later non-matching mesh from hiding
  /// it again. The " Instance" suffix matches the name of the copy that MeshFilter.mesh returns.
  /// </summary>
  public void FindAllFloor()
  {
    CreatorMeshPlace[] f = GameObject.FindObjectsOfType<CreatorMeshPlace>();

    for (int i = 0; i < f.Length; i++)
    {

      for (int k = 0; k < f[i].meshes.Length; k++)
      {

        if ((f[i].meshes[k].name + " Instance") == rend.mesh.name)
        {
          f[i].GetComponent<MeshRenderer>().enabled = true;
          f[i].GetComponent<BoxCollider>().enabled = true;
          break;
        }
        else
        {
          f[i].GetComponent<BoxCollider>().enabled = false;
          f[i].GetComponent<MeshRenderer>().enabled = false;
        }
      }


    }
  }



  /// <summary>
  /// While buildNow is set, this picks the preview material by canbuild and shows the confirm
  /// button only when placement is allowed. It hides the button only when buildNow is false.
  /// </summary>
  public void canBuild()
  {
    if (buildNow)
    {
      if (canbuild)
      {
        RendMesh.material = On;
        gc.btnCreator.transform.localScale = new Vector3(1f, 1f, 1f);
      }
      else
      {
        RendMesh.material = Of;
      }
    }
    else
    {
      gc.btnCreator.transform.localScale = new Vector3(0f, 0f, 0f);
    }
  }


  public void UpdateObj2(GameObject obj, buildMode bMode)
  {
    RendMesh.enabled = true;
    this.buildMode = bMode;
    ReferenceOnMeshFilter refObj = obj.GetComponent<ReferenceOnMeshFilter>();
    // Trigger collider so the preview receives the OnTriggerEnter and OnTriggerExit calls below.
    gameObject.AddComponent<BoxCollider>().isTrigger = true;
    rend.mesh = obj.GetComponent<ReferenceOnMeshFilter>().Mesh.sharedMesh;
    transform.localScale = obj.transform.localScale;
    transform.rotation = obj.transform.rotation;
    offsetPosition = obj.GetComponent<ReferenceOnMeshFilter>().offsetPosition;
    offsetRotation = obj.GetComponent<ReferenceOnMeshFilter>().offsetRotation;
    offsetScale = obj.GetComponent<ReferenceOnMeshFilter>().offsetScale;
    FindAllFloor();
    // The prefab's SetOff target stays inactive during the preview and is switched back on in
    // CreateObj.
    if (obj.GetComponentInChildren<SetOff>())
    {
      obj.GetComponentInChildren<SetOff>().setObject.SetActive(false);
    }
    // Floor-only placement waits for a CreatorMeshPlace trigger. Free placement is allowed at
    // once, except for a Boat, which waits for water.
    if (buildMode == buildMode.OnlyFloorCraft)
    {
      canbuild = false;
    }
    else
    {
      canbuild = true;
      if (type == ItemType.Boat)
      {
        canbuild = false;
      }
    }
  }
  // Update is called once per frame
  void Update()
  {
    // Fists means nothing is being placed, so both buttons are hidden.
    if (objtype == ItemType.Fists)
    {
      FloorBuild = false;
      gc.btnCreator.transform.localScale = new Vector3(0f, 0f, 0f);
      gc.btnCreatorCancel.transform.localScale = new Vector3(0f, 0f, 0f);
    }
    else
    {
      gc.btnCreator.transform.localScale = new Vector3(1f, 1f, 1f);
      gc.btnCreatorCancel.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    if ((buildMode == buildMode.OnlyFloorCraft) && (FloorBuild == false))
    {
      gc.btnCreator.transform.localScale = new Vector3(0f, 0f, 0f);
    }
    canBuild();
    UpdateObj(objtype, transform);

  }

  /// <summary>
  /// Touching a CreatorMeshPlace moves obj onto that place's transform and hides the preview mesh,
  /// leaving obj as the visible result.
  /// </summary>
  void OnTriggerEnter(Collider other)
  {
    if (buildMode != buildMode.None)
    {
      if (other.gameObject.GetComponent<CreatorMeshPlace>())
      {
        canbuild = true;
        FloorBuild = true;
        obj.transform.position = other.gameObject.transform.position;
        obj.transform.rotation = other.gameObject.transform.rotation;
        gc.btnCreator.transform.localScale = new Vector3(1f, 1f, 1f);
        RendMesh.enabled = false;
      }
    }
    // A Boat needs water: water allows it, and anything else except the Player layer blocks it, so
    // the last trigger entered decides.
    if (objtype == ItemType.Boat)
    {
      if (other.gameObject.layer == LayerMask.NameToLayer("Water"))
      {
        canbuild = true;
      }
      else
      {
        if (other.gameObject.layer != LayerMask.NameToLayer("Player"))
        {
          canbuild = false;
        }
      }

    }

  }


  /// <summary>
  /// Leaving water blocks a Boat. Leaving a CreatorMeshPlace sends obj back to the origin and shows
  /// the preview again. In Normal mode canbuild ends true after any exit, whatever the checks above
  /// set.
  /// </summary>
  void OnTriggerExit(Collider other)
  {
    if (objtype == ItemType.Boat)
    {
      if (other.gameObject.layer == LayerMask.NameToLayer("Water"))
      {
        canbuild = false;
      }
    }
    if (buildMode != buildMode.None)
    {

      if (other.gameObject.GetComponent<CreatorMeshPlace>())
      {
        obj.transform.position = new Vector3(0, 0, 0);
        canbuild = false;
        FloorBuild = false;
        RendMesh.enabled = true;
      }

      if (buildMode == buildMode.Normal)
      {
        canbuild = true;
      }
    }


  }


  public void CreateObj()
  {
    if (!canbuild)
    {
      return;
    }
    // Refuses to build when another layer-8 object tagged Tree, other than obj, lies within 0.1
    // units of obj.
    GameObject[] x = GameObject.FindGameObjectsWithTag("Tree");
    for (int i = 0; i < x.Length; i++)
    {
      if (x[i].layer == 8)
      {
        if (x[i] == obj)
        {
          continue;
        }
        if (Vector3.Distance(obj.transform.position, x[i].transform.position) < 0.1f)
        {
          return;
        }
      }
    }
    soundBuild.Play();
    buildNow = false;
    if (obj.GetComponentInChildren<SetOff>())
    {
      obj.GetComponentInChildren<SetOff>().setObject.SetActive(true);
    }
    // In free placement obj takes the preview's pose, minus the offsetPosition that UpdateObj
    // added. On a floor place, obj already sits on that place's transform.
    if ((buildMode != buildMode.OnlyFloorCraft) && (FloorBuild == false))
    {
      obj.transform.rotation = transform.rotation;
      obj.transform.position = transform.position - offsetPosition;
      obj.transform.localScale = transform.localScale;
      if (objtype == ItemType.Boat)
      {
        obj.transform.Rotate(-offsetRotation);
      }
    }
    buildMode = buildMode.None;
    
    transform.localScale = new Vector3(0f, 0f, 0f);
    GameController.Instance.ConsumeItem(objtype);
    GameController.Instance.buildsaver.AddBuild(objtype, obj.transform);
    gc.btnCreator.transform.localScale = new Vector3(0f, 0f, 0f);
    gc.btnCreatorCancel.transform.localScale = new Vector3(0f, 0f, 0f);
    gc.Slider.transform.localScale = new Vector3(0f, 0f, 0f);
    offsetPosition = new Vector3(0f, 0f, 0f);
    offsetRotation = new Vector3(0f, 0f, 0f);
    offsetScale = new Vector3(0f, 0f, 0f);
    objtype = ItemType.Fists;
    rend.mesh = null;
    FindAllFloor();
    canbuild = false;
    Destroy(gameObject.GetComponent<BoxCollider>());
  }

  /// <summary>
  /// Abandons the placement, destroying obj, then runs the same reset as CreateObj.
  /// </summary>
  public void CancelCreate()
  {
    buildMode = buildMode.None;
    buildNow = false;
    transform.localScale = new Vector3(0f, 0f, 0f);
    gc.btnCreator.transform.localScale = new Vector3(0f, 0f, 0f);
    gc.btnCreatorCancel.transform.localScale = new Vector3(0f, 0f, 0f);
    gc.Slider.transform.localScale = new Vector3(0f, 0f, 0f);
    offsetPosition = new Vector3(0f, 0f, 0f);
    offsetRotation = new Vector3(0f, 0f, 0f);
    offsetScale = new Vector3(0f, 0f, 0f);
    Destroy(obj);
    objtype = ItemType.Fists;
    rend.mesh = null;
    FindAllFloor();
    canbuild = false;
    Destroy(gameObject.GetComponent<BoxCollider>());
  }
  public void DeleteNonBuildOnject()
  {
    if ((buildMode != buildMode.OnlyFloorCraft) && (FloorBuild == false))
    {
      objtype = ItemType.Fists;
    }
    else
    {
      // In floor mode obj is destroyed only while the confirm button shows (scale x above 0.01).
      // In free placement obj is left where it is.
      if (gc.btnCreator.transform.localScale.x > 0.01f)
      {
        Destroy(obj);
      }
      objtype = ItemType.Fists;
    }

    buildMode = buildMode.None;
    buildNow = false;
    transform.localScale = new Vector3(0f, 0f, 0f);
    gc.btnCreator.transform.localScale = new Vector3(0f, 0f, 0f);
    gc.btnCreatorCancel.transform.localScale = new Vector3(0f, 0f, 0f);
    gc.Slider.transform.localScale = new Vector3(0f, 0f, 0f);
    offsetPosition = new Vector3(0f, 0f, 0f);
    offsetRotation = new Vector3(0f, 0f, 0f);
    offsetScale = new Vector3(0f, 0f, 0f);
    rend.mesh = null;
    FindAllFloor();
    canbuild = false;
    Destroy(gameObject.GetComponent<BoxCollider>());
  }
}
