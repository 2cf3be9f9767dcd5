/*
 * Once per LateUpdate, assigns the next controller from vAnimatorContain and calls Play(0). On the
 * frame after the last controller the GameObject deactivates, so three controllers deactivate on
 * frame four.
 */
using UnityEngine;

public class ResourceReady : MonoBehaviour, IUnityBehaviour
{
	[SerializeField]
	SpriteRenderer vSpriteRenderer;
	[SerializeField]
	Animator vAnimator;

	[SerializeField]
	RuntimeAnimatorController[] vAnimatorContain;
	int vPlayAnimator;
	
	public void Awake()
	{
		
	}
	
	// Destroy
	public void OnDestroy()
	{
		
	}
	
	// 초기화
	public void Start()
	{
	}
	
	// 작동되는 시점 체크
	public void Update()
	{
	}
	
	public void LateUpdate()
	{
		this.play();
	}
	
	// 활성화 된 이후의 업데이트
	public void OnEnable()
	{
		
	}
	
	// 비활성화 된 이후의 업데이트
	public void OnDisable()
	{
		
	}
	
	void play()
	{
		if (null == vAnimatorContain) { return; }

		// This is also reached on the first frame when the array is empty.
		if (vAnimatorContain.Length <= vPlayAnimator)
		{
			gameObject.SetActive(false);
			return;
		}

		RuntimeAnimatorController lAnimatorController = vAnimatorContain[vPlayAnimator];

		vAnimator.runtimeAnimatorController = lAnimatorController;
		vAnimator.Play(0);

		vPlayAnimator++;
	}
}
