/*
 * Lets a UI card be dragged out of its layout row and dropped into the same row or another one.
 * OnBeginDrag puts an empty placeholder of the card's size into the card's slot and lifts the card
 * up to its grandparent. OnDrag moves the card with the pointer and moves the placeholder to where
 * the card would land. OnEndDrag puts the card into parentToReturnTo at the placeholder's index.
 * DropZone updates placeholderParent and parentToReturnTo while the drag runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    public Transform parentToReturnTo = null;
    public Transform placeholderParent = null;
    GameObject placeholder;
    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("OnBeginDrag");
        placeholder = new GameObject();
        placeholder.transform.SetParent(this.transform.parent);//和卡牌设置成同一个父物体

        LayoutElement le = placeholder.AddComponent<LayoutElement>();//添加layoutelement组件
        le.preferredWidth = this.GetComponent<LayoutElement>().preferredWidth;//设置宽度和高度为原来卡牌的宽度和高度
        le.preferredHeight = this.GetComponent<LayoutElement>().preferredHeight;
        le.flexibleWidth = 0;//设置flexible width和flexible height为0 为了看起来不压缩卡牌的显示
        le.flexibleHeight = 0;

        placeholder.transform.SetSiblingIndex(this.transform.GetSiblingIndex());//设置占位卡牌的位置为卡牌原来的位置

        parentToReturnTo = this.transform.parent;//设置卡牌原来的父物体
        placeholderParent = parentToReturnTo;//设置卡牌现在的父物体
        // Taking the card out of its row stops the layout group from positioning it while it
        // follows the pointer.
        this.transform.SetParent(this.transform.parent.parent);//找到canvas的tranform 赋值给卡牌的父物体

        // Otherwise the card under the pointer would catch the raycasts, and the DropZone
        // underneath would get no enter, exit or drop events.
        GetComponent<CanvasGroup>().blocksRaycasts = false;//设置卡牌的 CanvasGroup组件中的 Blocks Raycasts 为false
    }

    public void OnDrag(PointerEventData eventData)
    {
        this.transform.position = eventData.position;//卡牌跟随鼠标位置

        if (placeholder.transform.parent != placeholderParent)//如果占位卡牌的父物体不等于卡牌现在的父物体
            placeholder.transform.SetParent(placeholderParent);//设置占位卡牌的父物体为卡牌现在的父物体

        // If the card is right of every child, the placeholder goes to the end of the row.
        int newSiblingIndex = placeholderParent.childCount;

        for (int i = 0; i < placeholderParent.childCount; i++)//循环判断放置卡牌位置应该放置的位置
        {
            if (this.transform.position.x < placeholderParent.GetChild(i).position.x)//如果鼠标位置小于应该在的位置
            {
                newSiblingIndex = i;
                // Example: placeholder at index 1 and card left of child 3 gives index 3, then 2.
                // Taking the placeholder out shifts child 3 down to index 2.
                if (placeholder.transform.GetSiblingIndex() < newSiblingIndex)//判断鼠标位置和卡牌的位置关系
                    newSiblingIndex--;

                break;
            }
        }
        placeholder.transform.SetSiblingIndex(newSiblingIndex);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("OnEndDrag");
        this.transform.SetParent(parentToReturnTo);//如果卡片放置在某个区域之外 将卡牌的位置设置为一开始的父容器
        // The placeholder's index is read here, before the placeholder is destroyed below.
        this.transform.SetSiblingIndex(placeholder.transform.GetSiblingIndex());

        GetComponent<CanvasGroup>().blocksRaycasts = true;//结束拖拽后CanvasGroup组件中的 Blocks Raycasts 设置为true
        Destroy(placeholder);//结束拖拽后销毁占位卡牌
    }
}
