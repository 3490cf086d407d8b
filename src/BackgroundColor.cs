/*
 * Fades a sprite's color between randomly picked palette entries: a repeating timer advances the
 * blend factor and FixedUpdate applies the blend.
 */
using UnityEngine;

public class BackgroundColor : MonoBehaviour
{
    static BackgroundColor Instance;
    public Color[] Colors;
    SpriteRenderer background;
    public float ColorChangingTime;
    int Color1;
    int Color2;

    void Awake()
    {
        DontDestroyOnLoad(this);
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        background = GetComponent<SpriteRenderer>();

        Color2 = Random.Range(0,Colors.Length);
        Color1 = Random.Range(0,Colors.Length);
    }

    // Start is called before the first frame update
    void Start()
    {
        // ColorChnage runs every 0.1 s, so a fade from 0 takes 112 steps of 0.009 to pass 1,
        // roughly 11 seconds.
        InvokeRepeating("ColorChnage",0f,0.1f);
    }

    void FixedUpdate()
    {
        //this is for Changing The Color
        background.color = Color.Lerp(Colors[Color1],Colors[Color2],ColorChangingTime);
    }

    public void ColorChnage()
    {
        if(ColorChangingTime > 1f)
        {
            ColorChangingTime = 0f;
            // The old target becomes the new start, so the next fade continues from the color just
            // reached.
            Color1 = Color2;
            Color2 = Random.Range(0,Colors.Length);
        }
        else
        {
            ColorChangingTime += 0.009f;
        }
    }   
}
