/*
 * Shows a global category: the base title and description plus the category's icon, shown through
 * TITopIcons.
 */
using GarlaRo.Tops.Logic;
using UnityEngine;

namespace GarlaRo.Tops.Interface
{
	public class TIGlobalCategoryDesc : TICategoryDesc 
	{
		public TITopIcons				icons;
		
		
		public override void UpdateView(TLCategoryDesc data, TIBaseCategoryPresenter presenter)
		{
			base.UpdateView(data, presenter);
			
			icons.ShowIcon(data.icon);
		}
	}
}
