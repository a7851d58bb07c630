/*
 * Turns pointer presses and drags on a background image into a clamped two-axis input vector and
 * moves the child pad image to match. A press is handled as a drag, and release resets both the
 * vector and the pad. Horizontal and Vertical return the touch value.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class Joystick : MonoBehaviour , IDragHandler, IPointerUpHandler, IPointerDownHandler
{

	[SerializeField]
	public Sprite HighPass;

    [SerializeField] private float joystickOffsetX = 2f;
    [SerializeField] private float joystickOffsetY = 2f;
    private float xValue;
    private float yValue;
    [SerializeField] private Image joystickBgImg;
    [SerializeField] private Image joystickPadImg;
    private Vector3 inputVector;

    private int FilterSelected;
    void Start()
    {
        joystickBgImg = GetComponent<Image>();
        // The pad must be the first child and carry an Image; Start overwrites any serialized
        // images.
        joystickPadImg = transform.GetChild(0).GetComponent<Image>();

        joystickPadImg.sprite = HighPass;
    }
 
     public virtual void OnDrag(PointerEventData ped)
     {
         Vector2 pos = Vector2.zero;
         if(RectTransformUtility.ScreenPointToLocalPointInRectangle( joystickBgImg.rectTransform, ped.position, ped.pressEventCamera, out pos))
         {
             // The local point is divided by the background size, so 150 units up on a 200-tall
             // image gives 0.75, and 0.75 * 2 - 1 = 0.5.
             pos.x = (pos.x / joystickBgImg.rectTransform.sizeDelta.x);
             pos.y = (pos.y / joystickBgImg.rectTransform.sizeDelta.y);
             inputVector= new Vector3(pos.x * 2 +1, pos.y * 2 - 1);
             // Components beyond ±1 snap to ±1, so 1.4 becomes 1.
             inputVector.x = (Mathf.Abs(inputVector.x)>1)?  (inputVector.x>0)?1:-1:inputVector.x;
             inputVector.y = (Mathf.Abs(inputVector.y)>1)?  (inputVector.y>0)?1:-1:inputVector.y;
             // With an offset of 2 the pad moves up to half the background size: x = 1 on a
             // 200-wide image places it at 100.
             joystickPadImg.rectTransform.anchoredPosition =
                 new Vector3(inputVector.x * (joystickBgImg.rectTransform.sizeDelta.x / joystickOffsetX), inputVector.y * (joystickBgImg.rectTransform.sizeDelta.y / joystickOffsetY));
         }
     }


    private void Update()
    {
        
    }


    public virtual void OnPointerUp(PointerEventData ped)
     {
         inputVector = Vector3.zero;
         joystickPadImg.rectTransform.anchoredPosition=Vector3.zero;
     }


     public virtual void OnPointerDown(PointerEventData ped)
     {
         OnDrag(ped);
     }


    public float Vertical()
    {
        // Touch input takes priority only while it is nonzero, so Unity's input axis applies
        // whenever the stick is idle.
        if (inputVector.y != 0)
            return inputVector.y;
        else
            return Input.GetAxis("Vertical");
    }


     public float Horizontal()
     {
        if (inputVector.x != 0)
            return inputVector.x;
        else
            return Input.GetAxis("Horizontal");
    }
}
