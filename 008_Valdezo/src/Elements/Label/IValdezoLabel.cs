namespace Valdezo.Elements.Label
{
	/// <summary>
	/// IValdezoLabel defines a label element of the chart (the primary and secondary labels);
	/// its Style is the label's ValdezoLabelStyleWeb.
	/// </summary>
	public interface IValdezoLabel : IElement
	{
	}
}
