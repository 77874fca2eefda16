/*
 * Draws a wheel texture in a square at the bottom-left corner of the screen and lets a touch that
 * begins inside it turn the wheel. UpdateSettings sets the square and its centre pivot, OnGUI
 * turns touches into an angle and draws the texture rotated by jangle, and Update eases
 * SrotateAngle back to zero once no touch is turning the wheel. rotateAngle is jangle divided by
 * 60, so it stays strictly between -1 and 1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RotatableGuiItem : MonoBehaviour {

    public Texture2D texture;
    public Vector2 size = new Vector2(128,128);
    private Vector2 pos = new Vector2(0,0);
    public float jangle;
    private float angle;
    private Rect rect;
    private Vector2 pivot;
    private bool rotating = false;
    private float initialMouseAngle;
    public float rotateAngle;
    public float SrotateAngle;
    public float steertouch;
    public float throttouch;
    public GUITexture front;
    public GUITexture back;
    public GUITexture wheel;

    void Start() {


        UpdateSettings();

    }

    void UpdateSettings() {
        // Example: on a screen 800 pixels wide the side is 200, pos is (120, height-120), and the
        // rect starts 20 pixels in from the left and bottom edges.
        size.x = Screen.width/4;
        size.y = size.x;
        pos = new Vector2(size.x/2 + 20,Screen.height - size.y/2 - 20);
       

        rect = new Rect(pos.x-size.x*0.5f, pos.y-size.y*0.5f, size.x, size.y);
        pivot = new Vector2(rect.xMin + rect.width*0.5f, rect.yMin + rect.height*0.5f);
    }

    void OnGUI() {
        if (Application.isEditor) {
            UpdateSettings();
        }
        foreach( Touch touch in Input.touches ) {
            steertouch = Input.touchCount;
            Vector2 mousepos = new Vector2(touch.position.x, touch.position.y);
            // Touch positions count y from the bottom, but GUI rects count it from the top.
            mousepos.y = Screen.height-mousepos.y;
            if (touch.phase == TouchPhase.Began && rect.Contains(mousepos)) {

                Vector2 v = mousepos-pivot;
                // Subtracting the current angle keeps the wheel from jumping to the finger when a
                // new touch starts.
                initialMouseAngle = Mathf.Atan2(v.y, v.x) - angle * Mathf.Deg2Rad;
                rotating = true;
            } else if (touch.phase == TouchPhase.Moved & rotating) {

                Vector2 v2 = mousepos-pivot;
                angle = (Mathf.Atan2(v2.y, v2.x) - initialMouseAngle) * Mathf.Rad2Deg;

                SrotateAngle = angle / 60;
                // jangle and rotateAngle change only while |angle| is under 60 degrees. At 30
                // degrees rotateAngle is 0.5. At 75 degrees SrotateAngle is 1.25 and both values
                // keep their last setting.
                if (SrotateAngle < 1.0f && SrotateAngle > -1.0f) {
                    jangle = angle;
                    rotateAngle = jangle / 60;
                }
            } else {
                
                // HitTest takes the unflipped touch position.
                if (touch.phase == TouchPhase.Ended && (rotating || wheel.HitTest(touch.position))) {

                    rotating = false;
                    angle = 0;
                    jangle = 0;
                    rotateAngle = 0;
                }
            }
        }

        angle = Mathf.Clamp(angle,-360f,360f);
        // GUI.matrix is restored after drawing, so the rotation applies only to this texture.
        Matrix4x4	matrix = GUI.matrix;
        GUIUtility.RotateAroundPivot(jangle,pivot);
        GUI.DrawTexture(rect, texture);

        GUI.matrix = matrix;
    }

    // Update is called once per frame
    void Update () {
        // SrotateAngle is halved each frame until it is no more than 0.2 either way, then set to
        // 0: 1.25, 0.625, 0.3125, 0.156, then 0.
        if(rotating == false)
        {
            if(SrotateAngle < -0.2)
            {
                SrotateAngle = SrotateAngle - SrotateAngle/2;


            }
            else if(SrotateAngle > 0.2)
            {
                SrotateAngle = SrotateAngle - SrotateAngle/2;


            }
            else
            {
                SrotateAngle = 0;
            }

        }

    }
}
