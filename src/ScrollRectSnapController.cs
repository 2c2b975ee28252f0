using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Snaps a horizontally swiped list of pages to one page: a swipe of more than a tenth of the page
/// width moves one page on or back, and pageChanged tells the new page.
/// </summary>
public class ScrollRectSnapController : MonoBehaviour, IEndDragHandler
{
	public static Action<int> pageChanged;

	public RectTransform content;
	public int pagesCount = 3;
	public float pageWidth = 1080f;
	public int currentPage;

	public void OnEndDrag(PointerEventData eventData)
	{
		float swipe = eventData.position.x - eventData.pressPosition.x;
		int page = currentPage;
		if (swipe < -pageWidth / 10)
			page++;
		else if (swipe > pageWidth / 10)
			page--;
		page = Mathf.Clamp(page, 0, pagesCount - 1);

		content.localPosition = new Vector3(-page * pageWidth, content.localPosition.y, content.localPosition.z);
		if (page != currentPage)
		{
			currentPage = page;
			if (pageChanged != null)
				pageChanged(page);
		}
	}
}
