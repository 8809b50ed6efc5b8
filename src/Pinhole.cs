/*
 * Full-screen transition effect: the attached camera renders through a shader material whose _Step
 * value is tweened between 0 and 1 with LeanTween. close and closePinhole run _Step from 0 to 1
 * over DurationEnter and hide the UI top navigation. open and openPinhole run it from 1 to 0 over
 * DurationExit and then disable the effect. The material, the instance and the completion callback
 * are static, so one transition is meant to run at a time.
 */
using UnityEngine;
using System;

public class Pinhole : MonoBehaviour {
    
    public Shader shader;
    public GameObject trigger;

    /// <summary>
    /// Read only in Awake when building the material, so later changes do not reach the shader.
    /// </summary>
    [Range(2, 128)]
    public int Blinds = 16;

    public float DurationEnter = 0.3f;
    public float DurationExit = 0.3f;
    public Color BackgroundColor = Color.black;

    private static float step;

    public static Pinhole instance;
	/// <summary>
	/// Shared by every transition: starting a new one replaces the callback, and an earlier tween
	/// that finishes later calls the newer callback.
	/// </summary>
	public static Callback callback;
	public delegate void Callback();

    private static Material material;

    /// <summary>
    /// The component starts disabled so OnRenderImage does not run until a transition enables it.
    /// </summary>
    void Awake()
    {
        
        material = new Material(shader);
        material.SetColor("_BackgroundColor", BackgroundColor);
        material.SetInt("_Blinds", Blinds);

        instance = this;
        instance.enabled = false;
    }

    void OnRenderImage(RenderTexture sourceRenderTexture, RenderTexture destinationRenderTexture)
    {
        // Repeat wrap mode is set on the source texture before every blit through the material.
        sourceRenderTexture.wrapMode = TextureWrapMode.Repeat;
        Graphics.Blit(sourceRenderTexture,destinationRenderTexture,material);
    }
    
    public static void closePinhole(Callback cb)
    {
        instance.enabled = true;
        callback = cb;

        step = material.GetFloat("_Step"); ;

        material.SetFloat("_Step", 0f);

        SoundFX.playSound("blend", "SFX");

        
        if(UI.instance != null ){
            UI.instance.topNavi.gameObject.SetActive(false);
        }
        LeanTween.value(instance.trigger, 0f, 1f, instance.DurationEnter)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate(setMaskValue)
            .setOnComplete(()=> {
				if (callback != null)
					callback();
			});
    }


    public static void openPinhole(Callback cb)
    {
        instance.enabled = true;
        callback = cb;

        step = material.GetFloat("_Step");

        material.SetFloat("_Step", 1f);

        SoundFX.playSound("blend", "SFX");

        // Runs _Step back down to 0; the component is disabled only when a callback was given, so
        // with null it keeps rendering.
        LeanTween.value(instance.trigger, 1f, 0f, instance.DurationExit)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate(setMaskValue)
            .setOnComplete(()=> {
				if (callback != null)
				{
					callback();
					instance.enabled = false;
				}
					
			});
    }

    /// <summary>
    /// Same as closePinhole, except that the UI check uses Unity's object test instead of a null
    /// comparison.
    /// </summary>
    public static void close(Callback cb)
    {
        instance.enabled = true;
        callback = cb;

        step = material.GetFloat("_Step"); ;

        material.SetFloat("_Step", 0f);

        if(UI.instance){
            UI.instance.topNavi.gameObject.SetActive(false);
        }

        SoundFX.playSound("blend", "SFX");

        LeanTween.value(instance.trigger, 0f, 1f, instance.DurationEnter)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate(setMaskValue)
            .setOnComplete(()=> {
				if (callback != null)
					callback();
			});
    }


    public static void open(Callback cb)
    {
        instance.enabled = true;
        callback = cb;

        step = material.GetFloat("_Step");

        material.SetFloat("_Step", 1f);

        SoundFX.playSound("blend", "SFX");
        LeanTween.value(instance.trigger, 1f, 0f, instance.DurationExit)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate(setMaskValue)
            .setOnComplete(()=> {
				if (callback != null)
				{
					callback();
					instance.enabled = false;
				}
					
			});
    }

    /// <summary>
    /// LeanTween's update hook; each eased value goes straight to the shader.
    /// </summary>
    public static void setMaskValue(float val){
        material.SetFloat("_Step", val);
    }
}
