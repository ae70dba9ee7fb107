/*
 * Base view for a category description: it writes the title and description text into two labels,
 * and subclasses add to UpdateView.
 */
using GarlaRo.Tops.Logic;
using UnityEngine;

namespace GarlaRo.Tops.Interface
{
	public class TICategoryDesc : MonoBehaviour
	{
		public UILabel				titleLabel;
		public UILabel				descLabel;
		
		public virtual void UpdateView(TLCategoryDesc data, TIBaseCategoryPresenter presenter)
		{
			titleLabel.text = data.title;
			descLabel.text = data.description;
		}
	}
}
