/*
 * Shows a buy-in dialog filled from a GameRecord and the user's balance. On OK it parses the chip
 * field and passes the amount to dialogCallback; autoBuy is a static flag shared by every
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBuyIn : MonoBehaviour
{
    public delegate void DialogCallback (float amount);
	public DialogCallback dialogCallback;
    public Text bet,minBuyIn,maxBuyIn,currentBalance;
    public InputField chips;
    public Button okButton;

	public static bool autoBuy = true;
    void Start()
    {
      
        okButton.onClick.AddListener(() => {
			if(dialogCallback!=null){
				float amount;
				// The "0" prefix makes an empty field parse as 0, and "250" becomes "0250", which
				// parses to 250. Text that cannot be parsed leaves amount at 0.
				float.TryParse("0"+chips.text, out amount);
				dialogCallback(amount);
			}
		});
    }

    void Update()
    {
	
    }

    public void setData(GameRecord gr,User user){
        
        bet.text = gr.bet;
        minBuyIn.text = gr.minBuyin;
        maxBuyIn.text = gr.maxBuyin;
        float min = float.Parse("0"+gr.minBuyin);
        if(gr.gameType=="PFF"){
            currentBalance.text= string.Empty+user.playChips;
            // Suggests the smaller of three minimum buy-ins and the balance. With a minimum of 100
            // and playChips of 250, 300 < 250 is false, so "250" is shown; other game types leave
            // the field unchanged.
            chips.text = string.Empty+((min*3)<user.playChips? string.Empty+(min*3):string.Empty+user.playChips);
            Debug.Log("chips.text"+chips.text);
		}else if(gr.gameType=="PFC"){
            currentBalance.text= string.Empty+user.realChips;
            chips.text = string.Empty+((min*3)<user.realChips? string.Empty+(min*3):string.Empty+user.realChips);
            Debug.Log("chips.text"+chips.text);
		}

	}
    
    
    public void changeAutoBuy(bool enable){
        Debug.Log("AutoBuyDialog="+enable);
        autoBuy = enable;
	}
    
    
    
}
