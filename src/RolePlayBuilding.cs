/// <summary>
/// A building that can be entered; entering is allowed only a moment after its bubble opens.
/// </summary>
public class RolePlayBuilding : City2Building
{
	public bool bAllowedEnterRolePlayScene;
}
