namespace MelsaVo
{
	public enum ProgressTypes
	{
		Move,
		Show,
		Hide
	}
}
