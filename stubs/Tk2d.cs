// Stand-in for 2D Toolkit: a sprite's colour, a touchable UI item and a scrollable area.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName;

    public bool CanBeTouched
    {
        get
        {
            BoxCollider box = GetComponent<BoxCollider>();
            Camera camera = Camera.main;
            Vector3 screen = camera.WorldToScreenPoint(transform.position);
            return gameObject.activeInHierarchy && box != null && box.enabled
                && screen.x >= 0 && screen.x <= camera.pixelWidth && screen.y >= 0 && screen.y <= camera.pixelHeight;
        }
    }

    public void SimulateClick()
    {
        if (CanBeTouched)
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
    }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float ContentLength;
    public float VisibleAreaLength;
    public float Value;

    public void SetScrollPercentWithoutEvent(float percent)
    {
        Value = percent;
    }
}
