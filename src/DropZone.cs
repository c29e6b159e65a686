/*
 * Marks a container as a target for Draggable cards. Entering it while dragging makes it the
 * placeholder's row, and leaving it hands the placeholder back to the row the card would return
 * to. Dropping on it makes it the card's new parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropZone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{

    public void OnPointerEnter(PointerEventData eventData)//当鼠标进入容器时调用
    {

        if (eventData.pointerDrag == null)//如果鼠标按下时碰到的unitytransform物体不存在的话 结束函数
            return;
        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();//在鼠标按下时碰到的对象取出Draggable组件
        if (d != null)//当Draggable组件存在
        {
            d.placeholderParent = this.transform;//设置draggable组件里的占位parent属性等于容器的transform物体
        }
    }

    public void OnPointerExit(PointerEventData eventData)//当鼠标退出容器时调用
    {

        if (eventData.pointerDrag == null)//如果鼠标按下时碰到的unitytransform物体不存在的话 结束函数
            return;
        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
        if (d != null && d.placeholderParent == this.transform)//判断组件不为null并且之前设置的占位物体的transform等于容器的transform物体
        {
            d.placeholderParent = d.parentToReturnTo;//如果卡片的位置没有发生变化 DropZone里的占位对象的parent为卡牌的parent
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log(eventData.pointerDrag.name + " was dropped on " + gameObject.name);

        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
        if (d != null)
        {
            // Unity sends OnDrop before OnEndDrag, so the card ends up in this zone rather than
            // its old row.
            d.parentToReturnTo = this.transform;//将忘卡片要返回的父容器设置为DropZone的transform

        }
    }
}
