/// <summary>
/// A UIPanel's kind, also the key the element tutorial passes to City2UI.GetPanel.
/// </summary>
public enum UIPanelType
{
	Main,
	Element,
	Animal
}
