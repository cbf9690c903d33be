namespace LitJson {
	}
