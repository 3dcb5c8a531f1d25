using UnityEngine;

public class DayNightSurvival : MonoBehaviour
{
  public static DayNightSurvival Instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = FindObjectOfType<DayNightSurvival>();
      }
      return _instance;
    }
  }
  private static DayNightSurvival _instance;
  public float stime = 0;
  // Sun colors to interpolate between
  public Color colorDay = Color.white;
  public Color colorNight = Color.black;
  // Ambience colors to interpolate between
  public Color colorAmbDay = Color.white;
  public Color colorAmbNight = Color.black;
  // Rotatation speed in degrees per second
  public float speed = 10f;
  //Time in % passed betwen sunset and sunrise
  public float time = 1;
  // Offset day start, when time = 1 -  day ended
  public int offsetDayInGrad = 180;
  public Light sun;
  public Material skybox;
  public int h;
  public int m;
  int prevh;
  Color sunColor;
  float rx;
  float ry;
  Color ambColor;
  void Awake()
  {
    // Keeps the starting tilt; only Z follows time.
    rx = transform.rotation.eulerAngles.x;
    ry = transform.rotation.eulerAngles.y;
  }
  public void AddTime(float tm)
  {
    // tm is a fraction of a full day; only one wrap is removed.
    stime += tm * 360f;
    if (stime > 360f)
    {
      stime -= 360f;
    }
  }
  bool oneshot = false;
  void Update()
  {
    // Change the day time
    stime += Time.deltaTime * speed;

    // Clamp ABS 360 angles
    if (stime > 360)
      stime = 0;

    prevh = h;
    // 360 degrees make 24 hours of 15 degrees each, e.g. stime 90 plus offset 180 gives hour 18.
    h = (int)(stime + offsetDayInGrad) % 360 / 15;
    // Angle is truncated first, so minutes step by four, e.g. 275 degrees gives 18:20.
    m = (int)((int)(stime + offsetDayInGrad) % 360 / 15f * 60f) - h * 60;
    // An hour going backwards means the clock wrapped past midnight.
    if (prevh > h)
    {
      GameController.Instance.Day++;
    }
    

    // Set the (sun) rotation
    transform.rotation = Quaternion.Euler(rx, ry, stime);

    // Get a time value between 0..1, mapping (0..pi) from raw time
    time = Mathf.Abs((stime - 180f) / 180f);
    // Set the intesity of the light
    sun.intensity = time;

    // Assign interpolated colours to directional light and ambient light
    sunColor = colorDay * time + colorNight * (1 - time);
    sun.color = sunColor;
    ambColor = colorAmbDay * time + colorAmbNight * (1 - time);

    RenderSettings.ambientLight = ambColor;

    // Exposure runs from 0.2 at night to 1 by day.
    skybox.SetFloat("_Exposure", 0.2f + 0.8f * time);
  }
}
