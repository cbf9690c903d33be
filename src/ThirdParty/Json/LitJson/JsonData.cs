namespace ThirdParty.Json.LitJson {
	}
