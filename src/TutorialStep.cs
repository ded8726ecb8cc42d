/// <summary>
/// Tutorial steps valued in hex from 0x00 to 0x0D, so each step's name number is its value plus
/// one, with Step_End at 0x0E.
/// </summary>
public enum TutorialStep {
	Step01_Intro 				= 0x00,
	Step02_Laptop 				= 0x01,
	Step03_Cardbox 				= 0x02,
	Step04_KPI 					= 0x03,
	Step05_Newspaper 			= 0x04,
	Step06_Mail 				= 0x05,
	Step07_OrderBanner 			= 0x06,
	Step08_Sign1st 				= 0x07,
	Step09_ContractBanner 		= 0x08,
	Step10_Signed2nd			= 0x09,
	Step11_DeliveryTooLate		= 0x0A,
	Step12_StatusUpdateRequest	= 0x0B,
	Step13_StartPractise		= 0x0C,
	Step14_BecomeMasterShipper	= 0x0D,
	Step_End					= 0x0E,
}
