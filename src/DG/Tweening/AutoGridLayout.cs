/*
 * Sizes grid cells so a fixed count fills the rectangle each time horizontal layout input is
 * computed: one count comes from the inspector, the other is derived from the child count. A
 * type-check extension sits alongside.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        /// <summary>
        /// Unlike IsSubclassOf alone, this is also true when both types are equal.
        /// </summary>
        public static bool IsSameOrSubclassOf(this System.Type t, System.Type tBase)
        {
            return t.IsSubclassOf(tBase) || t == tBase;
        }
    }
}


[UnityEngine.ExecuteInEditMode()]
[UnityEngine.AddComponentMenu("Layout/Auto Grid Layout Group", 152)]
public class AutoGridLayout : UnityEngine.UI.GridLayoutGroup
{
	/// <summary>
	/// 是否按纵列排布元素
	/// </summary>
	[UnityEngine.SerializeField]
	private bool m_IsColumn= false;
	/// <summary>
	/// 纵列中元素个数（先确定个数再计算元素大小）
	/// </summary>
	[UnityEngine.SerializeField]
	private int m_Column= 1;
	/// <summary>
	/// 横行中元素个数（先确定个数再计算元素大小）
	/// </summary>
	[UnityEngine.SerializeField]
	private int m_Row= 1;
	
	public override void CalculateLayoutInputHorizontal()
	{
		base.CalculateLayoutInputHorizontal();
		float lineNum = -1;
		float listNum = -1;
		if(m_IsColumn)
		{//按纵列排布，确保纵向元素个数
			lineNum = m_Column;
			if(lineNum <= 0)
			{//防止发生除以0的情况
				lineNum = 1;
			}
			// lineNum divides the width and listNum the height. With 7 children and a count of 3,
			// float division gives 2.33, rounded up to 3; on a 300 by 200 rect with spacing 10 and
			// no padding, each cell is 280/3 = 93.3 by 180/3 = 60.
			listNum = Mathf.CeilToInt(transform.childCount/lineNum);
		}
		else
		{
			listNum = m_Row;
			if(listNum <= 0)
			{//防止发生除以0的情况
				listNum = 1;
			}
			lineNum = Mathf.CeilToInt(transform.childCount/listNum);
		}
		float hei = rectTransform.rect.height - (listNum-1) * spacing.y - (padding.top + padding.bottom);
		float wid = rectTransform.rect.width - (lineNum-1) * spacing.x - (padding.right + padding.left);
		
		var cellSize = new UnityEngine.Vector2(wid/lineNum, hei/listNum);
		
		this.cellSize = cellSize;
	}
}
