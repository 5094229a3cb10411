/*
 * Redeems a typed coupon code by looking it up in CouponContent, whose position also picks the
 * gift in GiftList, so the two lists are parallel. It rejects codes already in
 * InsCommonAchievement's used list, records the code, grants each part of the gift and fills the
 * result labels before showing CorrectSet. GiftIndex and TypedCouponContent carry state between
 * the steps, so checkCorrectnessCoupon must run before checkUsedCoupon and registerUesedCoupon.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class GiftInformation
{
    /// <summary>
    /// Counts below 1 grant nothing, and the label then shows zero.
    /// </summary>
    public int HeartEA = 0;
    public int KeyEA = 0;
    public int WingEA = 0;
    public int CoinEA = 0;

    /// <summary>
    /// An index below 0 means no character or stage; indices are zero-based and shown to the player
    /// as index + 1.
    /// </summary>
    public int CharacterIndex = -1;
    public int StageIndex = -1;
}

public class CouponManager : MonoBehaviour
{
    public InputField CouponField;
    private string TypedCouponContent;
    private bool IsCorrectCoupon;

    public GameObject CorrectSet;
    public GameObject InCorrectSet;
    public GameObject UsedCouponSet;

    /// <summary>
    /// CouponContent[i] is redeemed for GiftList[i].
    /// </summary>
    public List<string> CouponContent = new List<string>();
    public List<GiftInformation> GiftList = new List<GiftInformation>();

    /// <summary>
    /// Holds the last matched position and is not reset after a failed lookup, so it is only read
    /// after a match.
    /// </summary>
    private int GiftIndex = -1;

    public void inputCoupon()
    {
        // The text is copied before the field is cleared below.
        TypedCouponContent = CouponField.text;   // Input field Check
        IsCorrectCoupon = checkCorrectnessCoupon();
        
        CouponField.text = string.Empty;//초기화

        
        if (!IsCorrectCoupon)   // FALSE
        {
            //* GIVE NOTICE UNCORRECTED COUPON CONTENT
            Debug.Log("Coupon Incorrect");
            InCorrectSet.SetActive(true);
            return; 
        }

        // checkUsedCoupon returns true when the code has not been used yet.
        if (!checkUsedCoupon())
        {
            //* GIVE NOTICE DUPLICATION OF COUPON USING
            Debug.Log("Used Coupon");
            UsedCouponSet.SetActive(true);
            return;
        }

        // -- GIVE GIFTs

        if (GiftIndex < 0)
        {
            Debug.Log("GiftIndex Incorrect");
            InCorrectSet.SetActive(true);
            return;
        }
        if(GiftIndex >= GiftList.Count)
        {
            Debug.Log("GiftIndex Out of Range");
            InCorrectSet.SetActive(true);
            return;
        }

        // The code is recorded as used only once it has a gift entry, so a code with none stays
        // usable.
        registerUesedCoupon();

        // A null entry still leaves the code recorded as used, but grants nothing and shows no
        // notice.
        if (GiftList[GiftIndex] != null)
        {
            giveTotalGift(GiftList[GiftIndex]);
        }
    }

    public bool checkCorrectnessCoupon()
    {
        for (int i = 0; i < CouponContent.Count; i++)
        {
            Debug.Log("쿠폰 인덱스 체크" + i);
            // The comparison is exact and case-sensitive, and with duplicate codes the first match
            // wins.
            if (CouponContent[i].Equals(TypedCouponContent))//기존의 쿠폰 코드 리스트에서 넣어주는 쿠폰을 찾아준다..
            {
                GiftIndex = i;

                return true;//해당하는 쿠폰 있음
            }
        }

        Debug.Log("IsCouponCorrextFalse");
        return false;//해당하는 쿠폰 없음
    }

    public bool checkUsedCoupon()
    {
        // Creating the list here also lets registerUesedCoupon add to it afterward.
        if (InsCommonAchievement.Ins.aUsedCouponList == null)
        {
            Debug.Log("InsCommon.Ins.aUsedCouponList Is null");
            InsCommonAchievement.Ins.aUsedCouponList = new List<string>();
        }

        for(int i= 0; i < InsCommonAchievement.Ins.aUsedCouponList.Count; i++)
        {
            if (InsCommonAchievement.Ins.aUsedCouponList[i].Equals(TypedCouponContent))
            {
                return false;//이미 사용 했음
            }
        }

        return true;
    }

    public void registerUesedCoupon()
    {
        InsCommonAchievement.Ins.aUsedCouponList.Add(TypedCouponContent);
    }

    public void giveTotalGift(GiftInformation gift)
    {
        Debug.Log("GiveGift");
        giveHeart(gift.HeartEA);

        giveKey(gift.KeyEA);

        giveWing(gift.WingEA);

        giveCoin(gift.CoinEA);

        giveCharacter(gift.CharacterIndex);
        
        giveStage(gift.StageIndex);
       
        noticeGift();       
    }

    public void giveHeart(int Input)
    {
        if(Input < 1)
        {
            // Children 8 to 13 of CorrectSet are the labels for hearts, keys, wings, coins,
            // character and stage, in that order.
            CorrectSet.transform.GetChild(8).gameObject.transform.GetComponent<Text>().text = "0  개";
        }
        else
        {
            InsCommon.Ins.changeHeart(Input);

            CorrectSet.transform.GetChild(8).gameObject.transform.GetComponent<Text>().text = Input.ToString() + " 개";
        }
    }

    public void giveKey(int Input)
    {
        if (Input < 1)
        {
            CorrectSet.transform.GetChild(9).gameObject.transform.GetComponent<Text>().text = "0  개";
        }
        else
        { 
            InsCommon.Ins.changeTotalKey(Input);
            CorrectSet.transform.GetChild(9).gameObject.transform.GetComponent<Text>().text = Input.ToString() + " 개";
        }
    }

    public void giveWing(int Input)
    {
        if (Input < 1)
        {
            CorrectSet.transform.GetChild(10).gameObject.transform.GetComponent<Text>().text = "0  개";
        }
        else
        { 
            InsCommon.Ins.changeReviveGoods(Input);
            CorrectSet.transform.GetChild(10).gameObject.transform.GetComponent<Text>().text = Input.ToString() + " 개";
        }
    }

    public void giveCoin(int Input)
    {
        if (Input < 1)
        {
            CorrectSet.transform.GetChild(11).gameObject.transform.GetComponent<Text>().text = "0  개";
        }
        else
        {
            InsCommon.Ins.changeTotalCoin(Input);
            CorrectSet.transform.GetChild(11).gameObject.transform.GetComponent<Text>().text = Input.ToString() + " 개";
        }
    }

    public void giveCharacter(int Index)
    {
        if (Index < 0) 
        {
            CorrectSet.transform.GetChild(12).gameObject.transform.GetComponent<Text>().text = "X";
        }
        else
        {
            // A character that is already owned is not granted again, yet its label still shows;
            // for example, index 2 shows as 3 번 캐릭터.
            if (!InsCommon.Ins.checkPurchasedCharacter(Index))
            {
                InsCommon.Ins.changePurchasedCharacter(Index);///획득하지 못한 아이템임을 확인 후 지급
            }

            CorrectSet.transform.GetChild(12).gameObject.transform.GetComponent<Text>().text = (Index + 1).ToString() + " 번 캐릭터";
        }
    }

    public void giveStage(int Index)
    {
        if (Index < 0)
        {
            CorrectSet.transform.GetChild(13).gameObject.transform.GetComponent<Text>().text = "X";
        }
        else
        {
            // Passes true for the given stage index; example: index 0 shows as 1 번 스테이지.
            InsCommon.Ins.changeIsStageInfiniteUnLock(Index, true);
            CorrectSet.transform.GetChild(13).gameObject.transform.GetComponent<Text>().text = (Index + 1).ToString() + " 번 스테이지";
        }
    }

    public void noticeGift()
    {
        Debug.Log("NoticeGift");
        AudioController.Play("Fanfare");
        // Clears the typed code and the flag after a grant; GiftIndex keeps its value.
        TypedCouponContent = null;
        IsCorrectCoupon = false;
        CorrectSet.SetActive(true);  
    }
}
