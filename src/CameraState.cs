/// <summary>
/// Names two camera views: ClassView and WeaponView.
/// </summary>
public enum CameraState
{
	ClassView,
	WeaponView
}
