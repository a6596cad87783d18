/// <summary>
/// Badge forms, in declaration order from 0. The comments give the shown mark.
/// </summary>
public enum BadgeType
{
	Exclamation,	// ！
	New,			// New
	Number,			// 数字
}
