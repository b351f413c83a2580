/*
 * Couples a panel of sliders to a Tenkoku dynamic-sky module. Awake finds every control by scene
 * name, registers the panel sliders in a static name-to-object map, and, if Data/WeatherData.txt
 * exists, restores their values from its JSON list. Each frame, Update copies every panel slider
 * into a matching sky slider, mutes or unmutes the sky by the toggle, and writes date, time,
 * latitude and time-multiplier text from the module. The static Save and GetValue work on the same
 * map, so they need Awake to have run, and the last instance to wake owns that shared state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Tenkoku.Core;

public class weather : MonoBehaviour{

	public Material sky;
    public TextMesh text;
	/// <summary>
	/// One saved setting: key is an objDic name, and value is that slider's value as text.
	/// </summary>
	public class WeatherData
	{
		public string key;
		public string value;
	}
    /// <summary>
    /// These are static, so all instances share them, and each Awake replaces them with new empty
    /// ones.
    /// </summary>
    static List<WeatherData> dataList;
    static Dictionary<string, GameObject> objDic;
    TenkokuModule tenkokuObject;
    CanvasScaler uiCanvasScale;

    /// <summary>
    /// Awake reassigns these public sliders from scene lookups, so inspector assignments do not
    /// survive.
    /// </summary>
    public Slider sliderTOY;
    public Slider sliderTOD;
    public Slider sliderLat;
    public Slider sliderTmult;
    public Slider sliderAtSkyBright;
    public Slider sliderAtNightBright;
    public Slider sliderAtFog;
    public Slider sliderAtDensity;
    public Slider sliderWeAltoStratus;
    public Slider sliderWeCirrus;
    public Slider sliderWeCumulus;
    public Slider sliderWeOvercast;
    public Slider sliderWeRain;
    public Slider sliderWeSnow;
    public Slider sliderWeWind;
    public Slider sliderWeWindD;
    public Slider sliderWeLightning;
    public Slider sliderWeRainbow;
    Text textTOY;
    Text textTOD;
    Text textLat;
    Text textTmult;

    /// <summary>
    /// Panel sliders the user moves; Update pushes their values into the matching slider fields
    /// without the underscore every frame.
    /// </summary>
    public Slider slider_TOY;
    public Slider slider_TOD;
    public Slider slider_Lat;
    public Slider slider_Tmult;
    public Slider slider_AtSkyBright;
    public Slider slider_AtNightBright;
    public Slider slider_AtFog;
    public Slider slider_AtDensity;
    public Slider slider_WeAltoStratus;
    public Slider slider_WeCirrus;
    public Slider slider_WeCumulus;
    public Slider slider_WeOvercast;
    public Slider slider_WeRain;
    public Slider slider_WeSnow;
    public Slider slider_WeWind;
    public Slider slider_WeWindD;
    public Slider slider_WeLightning;
    public Slider slider_WeRainbow;

    Text text_TOY;
    Text text_TOD;
    Text text_Lat;
    Text text_Tmult;

    /// <summary>
    /// When on, Update sets the sky's overall volume to 0; when off, to 1.
    /// </summary>
    Toggle check_void;

    /// <summary>
    /// Shrinking to zero scale leaves the object active, so Update keeps running while the panel is
    /// hidden.
    /// </summary>
    public void hide()
    {
        GetComponent<RectTransform>().localScale = Vector3.zero;
    }

    void Awake() {
        dataList = new List<WeatherData>();
        objDic = new Dictionary<string, GameObject>();
        // GameObject.Find returns null when no active object has the name, so calling GetComponent
        // on the result then throws.
        tenkokuObject = GameObject.Find("Tenkoku DynamicSky").GetComponent<TenkokuModule>();
        uiCanvasScale = transform.GetComponent<CanvasScaler>();

        check_void = GameObject.Find("weather_check").GetComponent<Toggle>();

        sliderTOY = GameObject.Find("Slider_TimeOfYear").GetComponent<Slider>();
        sliderTOD = GameObject.Find("Slider_TimeOfDay").GetComponent<Slider>();
        sliderLat = GameObject.Find("Slider_Latitude").GetComponent<Slider>();
        sliderTmult = GameObject.Find("Slider_TimeMult").GetComponent<Slider>();
        sliderAtSkyBright = GameObject.Find("Slider_AtSkyBright").GetComponent<Slider>();
        sliderAtNightBright = GameObject.Find("Slider_AtNightBright").GetComponent<Slider>();
        sliderAtFog = GameObject.Find("Slider_AtFog").GetComponent<Slider>();
        sliderAtDensity = GameObject.Find("Slider_AtDensity").GetComponent<Slider>();
        sliderWeAltoStratus = GameObject.Find("Slider_WeAltoStratus").GetComponent<Slider>();
        sliderWeCirrus = GameObject.Find("Slider_WeCirrus").GetComponent<Slider>();
        sliderWeCumulus = GameObject.Find("Slider_WeCumulus").GetComponent<Slider>();
        sliderWeOvercast = GameObject.Find("Slider_WeOvercast").GetComponent<Slider>();
        sliderWeRain = GameObject.Find("Slider_WeRain").GetComponent<Slider>();
        sliderWeSnow = GameObject.Find("Slider_WeSnow").GetComponent<Slider>();
        sliderWeWind = GameObject.Find("Slider_WeWind").GetComponent<Slider>();
        sliderWeWindD = GameObject.Find("Slider_WeWindD").GetComponent<Slider>();
        sliderWeLightning = GameObject.Find("Slider_WeLightning").GetComponent<Slider>();
        sliderWeRainbow = GameObject.Find("Slider_WeRainbow").GetComponent<Slider>();

        textTOY = GameObject.Find("Text_TimeOfYearText").GetComponent<Text>();
        textTOD = GameObject.Find("Text_TimeOfDayText").GetComponent<Text>();
        textLat = GameObject.Find("Text_LatitudeText").GetComponent<Text>();
        textTmult = GameObject.Find("Text_TimeMultText").GetComponent<Text>();

        slider_TOY = GameObject.Find("date&time/tate/Slider").GetComponent<Slider>();
        slider_TOD = GameObject.Find("date&time/time/Slider").GetComponent<Slider>();
        slider_Lat = GameObject.Find("date&time/weidu/Slider").GetComponent<Slider>();
        slider_Tmult = GameObject.Find("date&time/double/Slider").GetComponent<Slider>();
        // These 18 keys are the names written by Save and looked up by GetValue, so renaming one
        // stops older files from loading.
        objDic.Add("slider_TOY", slider_TOY.gameObject);
        objDic.Add("slider_TOD", slider_TOD.gameObject);
        objDic.Add("slider_Lat", slider_Lat.gameObject);
        objDic.Add("slider_Tmult", slider_Tmult.gameObject);

        slider_AtSkyBright = GameObject.Find("shezhifenwei/tiankonggaodu/Slider").GetComponent<Slider>();
        slider_AtNightBright = GameObject.Find("shezhifenwei/wanshangliangdu/Slider").GetComponent<Slider>();
        slider_AtFog = GameObject.Find("shezhifenwei/wudejuli/Slider").GetComponent<Slider>();
        slider_AtDensity = GameObject.Find("shezhifenwei/tiankongmidu/Slider").GetComponent<Slider>();
        objDic.Add("slider_AtSkyBright", slider_AtSkyBright.gameObject);
        objDic.Add("slider_AtNightBright", slider_AtNightBright.gameObject);
        objDic.Add("slider_AtFog", slider_AtFog.gameObject);
        objDic.Add("slider_AtDensity", slider_AtDensity.gameObject);

        slider_WeAltoStratus = GameObject.Find("shezhitianqi/gaocengyun/Slider").GetComponent<Slider>();
        slider_WeCirrus = GameObject.Find("shezhitianqi/juanyun/Slider").GetComponent<Slider>();
        slider_WeCumulus = GameObject.Find("shezhitianqi/jiyun/Slider").GetComponent<Slider>();
        slider_WeOvercast = GameObject.Find("shezhitianqi/yintian/Slider").GetComponent<Slider>();
        slider_WeRain = GameObject.Find("shezhitianqi/xiayu/Slider").GetComponent<Slider>();
        slider_WeSnow = GameObject.Find("shezhitianqi/xiaxue/Slider").GetComponent<Slider>();
        slider_WeWind = GameObject.Find("shezhitianqi/fengli/Slider").GetComponent<Slider>();
        slider_WeWindD = GameObject.Find("shezhitianqi/fengxiang/Slider").GetComponent<Slider>();
        slider_WeLightning = GameObject.Find("shezhitianqi/shandian/Slider").GetComponent<Slider>();
        slider_WeRainbow = GameObject.Find("shezhitianqi/caihong/Slider").GetComponent<Slider>();
        objDic.Add("slider_WeAltoStratus", slider_WeAltoStratus.gameObject);
        objDic.Add("slider_WeCirrus", slider_WeCirrus.gameObject);
        objDic.Add("slider_WeCumulus", slider_WeCumulus.gameObject);
        objDic.Add("slider_WeOvercast", slider_WeOvercast.gameObject);
        objDic.Add("slider_WeRain", slider_WeRain.gameObject);
        objDic.Add("slider_WeSnow", slider_WeSnow.gameObject);
        objDic.Add("slider_WeWind", slider_WeWind.gameObject);
        objDic.Add("slider_WeWindD", slider_WeWindD.gameObject);
        objDic.Add("slider_WeLightning", slider_WeLightning.gameObject);
        objDic.Add("slider_WeRainbow", slider_WeRainbow.gameObject);

        text_TOY = GameObject.Find("date&time/tate/riqi").GetComponent<Text>();
        text_TOD = GameObject.Find("date&time/time/time").GetComponent<Text>();
        text_Lat = GameObject.Find("date&time/weidu/dushu").GetComponent<Text>();
        text_Tmult = GameObject.Find("date&time/double/beishu").GetComponent<Text>();

        // When the file is absent, the sliders keep their scene values.
        if (System.IO.File.Exists(Application.dataPath + "/Data/WeatherData.txt") == true)
        {
            string str = System.IO.File.ReadAllText(Application.dataPath + "/Data/WeatherData.txt", System.Text.Encoding.UTF8);
            // This runs only after all 18 sliders are registered, because GetValue looks up each
            // key in objDic.
            GetValue(LitJson.JsonMapper.ToObject<List<WeatherData>>(str));
            text.text = Application.dataPath + "/Data/WeatherData.txt";
        }
    }

    /// <summary>
    /// Builds one entry per registered slider in dictionary order, such as key "slider_TOD" with
    /// value "12.5". It returns the shared static list itself, so a later Save clears and refills
    /// what an earlier caller holds.
    /// </summary>
    public static List<WeatherData> Save()
    {
        dataList.Clear();

        foreach (KeyValuePair<string, GameObject> item in objDic)
        {
            WeatherData temp = new WeatherData();
            temp.key = item.Key;
            // ToString here and float.Parse in GetValue both use the current culture.
            temp.value = item.Value.GetComponent<Slider>().value.ToString();
            dataList.Add(temp);
        }

        return dataList;
    }

    /// <summary>
    /// A key missing from objDic throws KeyNotFoundException, and text that is not a float throws
    /// FormatException. Setting Slider.value clamps it to the slider's range.
    /// </summary>
    public static void GetValue(List<WeatherData> data)
    {
        foreach (WeatherData item in data)
        {
            objDic[item.key].GetComponent<Slider>().value = float.Parse(item.value);
        }
    }

    /// <summary>
    /// t adds up frame time until it passes 0.2 seconds; then the skybox is set once and ch stops
    /// further checks.
    /// </summary>
    private float t = 0;
    bool ch = true;
    void Update() {
        if (ch)
        {
            t = t + Time.deltaTime;
            if (t > 0.2f)
            {
                RenderSettings.skybox = sky;
                ch = false;
            }
        }
        // This copy runs every frame, so any other change to these slider values is overwritten on
        // the next frame.
        sliderTOY.value = slider_TOY.value;
        sliderTOD.value = slider_TOD.value;
        sliderLat.value = slider_Lat.value;
        sliderTmult.value = slider_Tmult.value;
        sliderAtSkyBright.value = slider_AtSkyBright.value;
        sliderAtNightBright.value = slider_AtNightBright.value;
        sliderAtFog.value = slider_AtFog.value;
        sliderAtDensity.value = slider_AtDensity.value;
        sliderWeAltoStratus.value = slider_WeAltoStratus.value;
        sliderWeCirrus.value = slider_WeCirrus.value;
        sliderWeCumulus.value = slider_WeCumulus.value;
        sliderWeOvercast.value = slider_WeOvercast.value;
        sliderWeRain.value = slider_WeRain.value;
        sliderWeSnow.value = slider_WeSnow.value;
        sliderWeWind.value = slider_WeWind.value;
        sliderWeWindD.value = slider_WeWindD.value;
        sliderWeLightning.value = slider_WeLightning.value;
        sliderWeRainbow.value = slider_WeRainbow.value;

        if (check_void.isOn == true)
        {//选中静音
            tenkokuObject.overallVolume = 0;
        }
        else
        {//没选
            tenkokuObject.overallVolume = 1;
        }

        // Month, day and year come unpadded from the module's current fields.
        text_TOY.text = tenkokuObject.currentMonth + "/" + tenkokuObject.currentDay + "/" + tenkokuObject.currentYear;
        string timeOfDayAMPM = "am";
        int h = tenkokuObject.currentHour;
        string m = tenkokuObject.currentMinute.ToString("00");
        // Hours from 12 are pm and shifted down by 12, and hour 0 shows as 12: hour 15, minute 7
        // gives "3:07pm (15:07)". Minutes are always padded to two digits.
        if (h >= 12)
        {
            h -= 12;
            timeOfDayAMPM = "pm";
        }
        if (h == 0)
        {
            h = 12;
        }
        // The part in brackets shows the raw 24-hour value, so hour 0, minute 5 gives "12:05am
        // (0:05)".
        text_TOD.text = h + ":" + m + timeOfDayAMPM + " (" + tenkokuObject.currentHour + ":" + m + ")";//显示的文本

        // Shows the module's latitude setting as it stands, with no formatting.
        text_Lat.text = tenkokuObject.setLatitude.ToString();
        // Maps the slider value linearly onto 0 to 2000 and rounds to a whole number, so 0.25
        // shows 500. Lerp clamps, so values above 1 show 2000.
        text_Tmult.text = Mathf.Lerp(0, 2000, sliderTmult.value).ToString("0");//显示的文本
    }
}
