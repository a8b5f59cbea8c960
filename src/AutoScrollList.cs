/*
 * Steps an EZ GUI UIScrollList through its items on a timer. InitAutoScroll schedules the first
 * scroll. Each snap to an item reads that item's index from its name, picks the next index,
 * wrapping to 0 after the last, and schedules the next scroll. Disabling the component cancels any
 * pending scroll and resets the counters.
 */
using UnityEngine;

public class AutoScrollList : MonoBehaviour {

	public 		UIScrollList 	scrollList;
	public		float			repeatTimer;

	private		int 			currentIndex;
	public		float			scrollTime;
	private		int				maxItem;
	private 	int 			count;
	private 	int 			CashCoinIndex = 0;
	
	public		bool			isCircular;
	private		bool			isRepeating;
	
	private		const string	repeatTag = "repeat";
	
	void Start()
	{
	    currentIndex = 0;
		count = 0;
		
		scrollList.AddItemSnappedDelegate(OnScrollListSnap);
	}
	
	void OnDisable()
	{
		StopAutoScroll();
		currentIndex = count = 0;
	}
	
	public void InitAutoScroll()
	{
		StopAutoScroll();
		Invoke("MoveToCurrentIndex", repeatTimer);
		currentIndex = 1;
		maxItem = scrollList.Count - 1;
	}
	
	void StopAutoScroll()
	{
		CancelInvoke("MoveToCurrentIndex");
	}
	
	private void MoveToCurrentIndex()
	{
		// Going back to index 0 takes no time, so the wrap jumps rather than animating across the
		// whole list.
		scrollList.ScrollToItem(currentIndex, ((currentIndex == 0) ? 0f : scrollTime), EZAnimation.EASING_TYPE.Spring);
	}
	
	private void OnScrollListSnap(IUIObject obj)
	{
		string[] detailsArr = Globals.Split(obj.name, "_", false);

		// Item names must end in "_<index>". With 6 items (maxItem 5), "Item_3" leads to index 4
		// next and "Item_5" wraps to 0.
		currentIndex = Globals.ConvertToInt(detailsArr[detailsArr.Length - 1]);
		StopAutoScroll();
		
		if(currentIndex < maxItem)
		{
			currentIndex ++;
		}
		else
		{
			currentIndex = 0;
		}
		
		if(isCircular)
		{
			// In circular mode, items whose first name part contains the repeat tag use a fixed
			// 1.5 s delay. Past 0.9 of the scroll range, that delay is cancelled and the list
			// jumps straight to item 0.
			if(detailsArr[0].Contains(repeatTag))
			{
				isRepeating = true;
                Invoke("MoveToCurrentIndex", 1.5f);
				
				if(scrollList.ScrollPosition > 0.9f)
				{
					StopAutoScroll();
					currentIndex = 0;
					MoveToCurrentIndex();
				}
			}
			else
			{
				Invoke("MoveToCurrentIndex", repeatTimer);
			}
		}
		else
		{
			Invoke("MoveToCurrentIndex", repeatTimer);
		}  
	}
}
