/*
 * Groups the game's enums: coin colours with fixed numeric values, keyboard input states, and
 * platform layouts whose Mobile and Tablet names SC_GuiManager also uses as object names.
 */
using UnityEngine;

public class DefinedVars {
    /// <summary>
    /// For Game! 
    /// </summary>
	public enum CoinColor{
		Default = 0,
		BlueCoin = 1,
		RedCoin = 2,
		YellowCoin = 3, 
		RedCoinGlow = 4, 
		YellowCoinGlow = 5
	}

    public enum KeboardState
    {
        Default,
        Password,
        RePassword,
        Email,
        Amount,
        Coupon,
        CC_Number,
        CC_CVC,
        CC_Exp,
        CC_Email,
        CC_FullName
    }


    public enum PlatformGenerations
    {
        Default,
        Mobile,
        Tablet
        
    }

}
