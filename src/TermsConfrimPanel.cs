/*
 * Shows the privacy statement and the terms of use, each with its own check toggle; once both are
 * checked, the consent is saved through UserInfoManager and the panel's parent is hidden. The
 * links open a Korean page for language index 1 and a shared page for every other language.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TermsConfrimPanel : MonoBehaviour {

	public GameObject PrivacyStatementConfirmButtonCheck;
	public GameObject TermOfUseConfirmButtonCheck;

	public ScrollRect m_ScrollPrivacyStatement;
	public ScrollRect m_ScrollTermOfUse;

	bool IsCheckPrivacyStatement = false;
	bool IsCheckTermOfUse = false;



	// Use this for initialization
	void Start () {
		StartCoroutine(RefreshUIScrollFocus());
	}
	
	IEnumerator RefreshUIScrollFocus()
	{
		// Waits one frame so the scroll content has its layout before both views are set to 1, the
		// top.
		yield return 0;

		m_ScrollPrivacyStatement.verticalNormalizedPosition = 1;
		m_ScrollTermOfUse.verticalNormalizedPosition = 1;
		
		Canvas.ForceUpdateCanvases ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnPrivacyStatementLink()
	{
		if(UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex==1) // 한국어
		{
			Application.OpenURL("http://policy.publisher.example/policy/privacy_ko.html");
		}
		else
		{
			Application.OpenURL("http://policy.publisher.example/policy/policy.html");
		}
	}

	public void OnPrivacyStatementConfirm()
	{
		// A second tap unchecks the box; confirmation needs both flags true right after a tap.
		IsCheckPrivacyStatement = !IsCheckPrivacyStatement;
		PrivacyStatementConfirmButtonCheck.SetActive(IsCheckPrivacyStatement);

		if (IsCheckPrivacyStatement && IsCheckTermOfUse) {
			Confrim ();
		}
	}

	public void OnTermOfUseLink()
	{
		if(UserInfoManager.GetInstance().GetUserInfo().SelectedLanguageIndex==1) // 한국어
		{
			Application.OpenURL("http://policy.publisher.example/policy/policy_ko.html");
		}
		else
		{
			Application.OpenURL("http://policy.publisher.example/policy/policy.html");
		}
	}

	public void OnTermOfUseConfirm()
	{
		IsCheckTermOfUse = !IsCheckTermOfUse;
		TermOfUseConfirmButtonCheck.SetActive(IsCheckTermOfUse);

		if (IsCheckPrivacyStatement && IsCheckTermOfUse) {
			Confrim ();
		}
	}

	void Confrim()
	{
		UserInfoManager.GetInstance ().SetIsConfirmTerms (true);
		UserInfoManager.GetInstance ().Save ();

		// Hides the parent object, which contains this panel, not just this component's object.
		gameObject.transform.parent.gameObject.SetActive (false);

	}
}
