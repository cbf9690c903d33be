/*
 * WrapperFactory is a parameterless delegate that returns an IJsonWrapper.
 */
namespace ThirdParty.Json.LitJson {
	public delegate IJsonWrapper WrapperFactory();
}
