namespace Network
{
	public class PaymentResultParam : DefaultParam
	{
		/// <summary>
		/// The store's receipt of a paid purchase and its signature, for the server to verify.
		/// </summary>
		public PaymentResultParam(string receipt, string signature)
		{
			param.Add(new StringParam<string>("receipt", receipt));
			param.Add(new StringParam<string>("signature", signature));
		}
	}
}
