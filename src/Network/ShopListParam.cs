namespace Network
{
	public class ShopListParam : DefaultParam
	{
		/// <summary>
		/// ageKind is the age bracket the player picked (3 = no age limit).
		/// </summary>
		public ShopListParam(int ageKind)
		{
			param.Add(new StringParam<int>("ageKind", ageKind));
		}
	}
}
