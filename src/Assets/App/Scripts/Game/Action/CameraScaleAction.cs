/*
 * Zooms the main orthographic camera in and back out over a set duration. The size shrinks at a
 * constant rate for the first half, grows back for the second half, and is reset to its starting
 * size on completion.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class CameraScaleAction : DurationUpdateAction
{

    float time;
    
    float timeScale = 1;

    float totalTime = 2;
    float maxField;
    float minField = 0.5f;

    float speed = 1;
    Camera camera;
    public CameraScaleAction(float totalTime , float minField)
    {
        this.duration = totalTime;
        this.totalTime = totalTime;
        this.camera = Camera.main;
        this.maxField = camera.orthographicSize;
        this.minField = minField;
        // The rate covers the full size change in half the time; e.g. size 5, minField 3 and
        // totalTime 2 give a speed of 2 per second.
        speed = (maxField-minField ) * 2/totalTime;
    }

    public override void frameUpdate(float delta)
    {
        time += delta;
        if(time<totalTime/2){
            camera.orthographicSize -= delta*speed;
        } else{
            camera.orthographicSize += delta*speed;
            camera.orthographicSize = Mathf.Min( camera.orthographicSize,maxField);
        }
        base.frameUpdate(delta);
    }

   

    protected override void complete()
    {
        camera.orthographicSize = maxField;
    }




}
