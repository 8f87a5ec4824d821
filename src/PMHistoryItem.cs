/*
 * Copies seven preformatted strings into one payment history row: code, time, service, amount
 * added, balance before and after, and detail. No formatting is done here.
 */
using UnityEngine;
public class PMHistoryItem : MonoBehaviour
{
    public UILabel lblCode;
    public UILabel lblTime;
    public UILabel lblService;
    public UILabel lblAdded;
    public UILabel lblSurplusBefore;
    public UILabel lblSurplusAfter;
    public UILabel lblDetail;

    public void showText(string code, string time, string name_service, string added, string surplus_before, string surplus_after, string detail)
    {
        lblCode.text = code;
        lblTime.text = time;
        lblService.text = name_service;
        lblAdded.text = added;
        lblSurplusBefore.text = surplus_before;
        lblSurplusAfter.text = surplus_after;
        lblDetail.text = detail;
    }
}
