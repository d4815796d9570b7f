/*
 * Builds an HSV color picker from three small textures: a vertical hue strip, a 16 by 16
 * saturation and value square for the current hue, and a solid swatch of the chosen color. Start
 * creates them in that order, then UpdateOutput fills currColor. Moving the hue slider redraws the
 * square and the swatch, and SetSV takes saturation and value from outside. getColor turns a color
 * back into the slider value and SetSV.
 */
using UnityEngine;
using UnityEngine.UI;
public class colorPicker : MonoBehaviour
{
    public float currHue;
    public float currSat;
    public float currVal;
    [SerializeField] private RawImage hueImage, satValImage, outputImage;
    [SerializeField] private Slider hueSlider;
    private Texture2D hueTexture, svTexture, outputTexture;
    [SerializeField] public Color currColor;
    private TilemapManager tileMan;
    void Start()
    {
        tileMan = FindAnyObjectByType<TilemapManager>();
        CreateHueImage();
        CreateSVImage();
        CreateOutputImage();
        UpdateOutput();
        
    }

    private void CreateHueImage(){
        // Row i gets hue i/16, so the strip runs from hue 0 at the bottom to 15/16 at the top; row
        // 8, for example, is hue 0.5.
        hueTexture = new Texture2D(1,16);
        hueTexture.wrapMode = TextureWrapMode.Clamp;
        hueTexture.name = "HueTexture";
        for (int i = 0; i < hueTexture.height; i++)
        {
            hueTexture.SetPixel(0,i, Color.HSVToRGB((float)i / hueTexture.height, 1f, 1f));
        }
        hueTexture.Apply();
        currHue = 0;
        hueImage.texture = hueTexture;

    }
    private void CreateSVImage(){
        svTexture = new Texture2D(16,16);
        svTexture.wrapMode = TextureWrapMode.Clamp;
        svTexture.name = "SVTexture";
        for (int y = 0; y < svTexture.height; y++)
        {
            for (int x = 0; x < svTexture.width; x++)
            {
                // x sets saturation and y sets value in steps of 1/16, so the top-right pixel has
                // saturation and value 15/16, not 1.
                svTexture.SetPixel(x,y, Color.HSVToRGB(currHue, (float)x / svTexture.width, (float)y / svTexture.height));
            }
        }
        svTexture.Apply();
        currSat = 0;
        currVal = 0;
        satValImage.texture = svTexture;
    }
    private void CreateOutputImage(){
        outputTexture = new Texture2D(1,16);
        outputTexture.wrapMode = TextureWrapMode.Clamp;
        outputTexture.name = "OutputTexture";
        // This local hides the currColor field, so the field is first set by the UpdateOutput call
        // that follows in Start.
        Color currColor = Color.HSVToRGB(currHue,currSat,currVal);
        for (int i = 0; i < outputTexture.height; i++)
        {
            outputTexture.SetPixel(0,i, currColor);
        }
        outputTexture.Apply();
        outputImage.texture = outputTexture;
    }

    private void UpdateOutput(){
        currColor = Color.HSVToRGB(currHue,currSat,currVal);
        for (int i = 0; i < outputTexture.height; i++)
        {
            outputTexture.SetPixel(0,i, currColor);
        }
        outputTexture.Apply();
    }

    /// <summary>
    /// S and V are taken in 0..1, the range Color.HSVToRGB uses.
    /// </summary>
    public void SetSV(float S, float V){
        currSat = S;
        currVal = V;
        UpdateOutput();
    }

    public void UpdateSVImage(){
        currHue = hueSlider.value;
        for (int y = 0; y < svTexture.height; y++)
        {
            for (int x = 0; x < svTexture.width; x++)
            {
                svTexture.SetPixel(x,y, Color.HSVToRGB(currHue, (float)x / svTexture.width, (float)y / svTexture.height));
            }
            svTexture.Apply();
            UpdateOutput();

        }
    }
    public void getColor(Color currColor){
        float hue;
        float sat;
        float val;
        // RGBToHSV returns hue, saturation and value each in 0..1, the same range HSVToRGB reads
        // back in UpdateOutput.
        Color.RGBToHSV(currColor,out hue, out sat, out val);
        hueSlider.value = hue;
        SetSV(sat, val);
    }
}
