/*
 * Counts frames to show the frame rate, along with the screen resolution and DPI read once in
 * Start, as orange labels near the top centre of the screen.
 */
using UnityEngine;

public class Demo : MonoBehaviour 
{
	
	private int fps = 1;
	private int frameCount;
	private float rateDuration;
	private const float calcRate = 0.5f;
	private GUIStyle labelStyle = new GUIStyle();
	
	//测试代码
	int i = 0;
	int j = 0;
	int num =0;
	bool isOk = false;
	
	int width;		//屏幕的宽度
	int height;		//屏幕的高度
	float DPI;		//屏幕的像素密度
	
	void Start()
	{
				
		frameCount = 0;
		rateDuration = 0.0f;
		fps = 1;
		
		isOk = false;
		
		labelStyle.normal.background = null;	//这句是设置背景画布为空  
        labelStyle.normal.textColor=new Color(1.0f, 0.5f, 0.0f);   //设置字体颜色   
        labelStyle.fontSize = 40;       //设置字体大小
		
		// Read only once, so later resolution changes are not shown.
		width = Screen.currentResolution.width;
		height = Screen.currentResolution.height;
		DPI = Screen.dpi;
		
	}

	void Update()
	{
		++frameCount;
		this.rateDuration += Time.deltaTime;
		
		if (this.rateDuration > calcRate)
		{
			// Recomputed about every 0.5 s as frames divided by elapsed time, then truncated. For
			// example, 31 frames in 0.51 s gives 60.78, shown as 60. Resetting both counters
			// starts a fresh window.
			this.fps = (int)(this.frameCount / this.rateDuration);
			this.frameCount = 0;
			this.rateDuration = 0;
		}
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(Screen.width/2-40, 0, 200, 200), "FPS: " + fps.ToString(), labelStyle);
		GUI.Label(new Rect(Screen.width/2-40, 40, 400, 200), "分辨率: " + width.ToString() + " X " + height.ToString(), labelStyle);
		GUI.Label(new Rect(Screen.width/2-40, 80, 400, 200), "D P I: " + DPI.ToString(), labelStyle);
	}
}
