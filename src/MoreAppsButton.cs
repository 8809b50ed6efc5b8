/*
 * Drives a promotional button that downloads teaser data, fills its label and image, and slides on
 * or off screen by changing its anchored x position. Awake stores the on-screen x and an
 * off-screen x 400 units to the right, hides the button, and starts loading if it is not yet
 * initialised. setTeaser fetches XML, follows the configured node to a teaser node, and reads the
 * image URL, label color and localized text; loadTeaserImage then builds a sprite and sets isInit.
 * show moves the button in only after isInit; otherwise it starts a load that shows the button
 * when done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Xml;

public class MoreAppsButton : MonoBehaviour, IPointerDownHandler {

    public Main main;



    /// <summary>
    /// Holds the most recent instance to run Awake.
    /// </summary>
    public static MoreAppsButton instance;

    private XmlDocument xmlData;
    /// <summary>
    /// Names the child of the XML root whose teaserName attribute selects the actual teaser node.
    /// </summary>
    private string teaserName = "fieteWintersports";
    private string labelText;
    private string imageURL;
    private string colorString;
    private string teaserNodeName;


    public RectTransform rectTrans;
    public Text label;
    public Image teaserImage;
    public float outXPos;
    public float xPos;

    public bool isInit;
    /// <summary>
    /// Set by show when the data is missing; loadTeaserImage then shows the button once the image
    /// has arrived.
    /// </summary>
    public bool showAfterLoading;

    void Awake()
    {
        instance = this;

        // The position is read before the first move, so xPos is the layout's on-screen x; for
        // example, an x of 120 gives an outXPos of 520.
        xPos = instance.rectTrans.anchoredPosition.x;
        outXPos = instance.xPos + 400f;
        move(instance.outXPos);

        if (isInit == false)
        {
            loadData();
        }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {

        openURL();

    }

    public void loadData()
    {
        // Without a connection nothing loads and isInit stays false, so show keeps the button
        // hidden.
        if (Utils.checkInternetConnection())
            StartCoroutine(setTeaser());
    }

    IEnumerator setTeaser()
    {

        string url = "http://www.teaser-host.example/appPromotion/moreAppTeaserData.xml";
        WWW www = new WWW(url);
        yield return www;

        // A null or empty error means the download succeeded.
        if (www.error == null || www.error == "")
        {
            xmlData = new XmlDocument();
            // With no resolver, external references in the downloaded XML are not fetched.
            xmlData.XmlResolver = null;
            xmlData.LoadXml(www.text.ToString());

            // The document's first child is treated as the root, and SelectSingleNode with a bare
            // name matches one of its child elements.
            XmlNode node = xmlData.ChildNodes[0].SelectSingleNode(teaserName);

            foreach (XmlAttribute att in node.Attributes)
             {
                    if (att.Name == "teaserName")
                    {
                        teaserNodeName = att.InnerText.ToString();
                    }
             }

            string languageCode = LanguageConverter.convertLan(Application.systemLanguage.ToString().ToLower());
            // Falls back to "en" when the device language has no node in the selected teaser
            // node.
            XmlNode languageNode = xmlData.ChildNodes[0].SelectSingleNode(teaserNodeName).SelectSingleNode(languageCode);

            if (languageNode == null)
            {
                languageCode = "en";
            }

            // The teaser node's attributes supply the image URL and the hex label color; an
            // attribute that is absent leaves the field at its earlier value.
            foreach (XmlAttribute att in xmlData.ChildNodes[0].SelectSingleNode(teaserNodeName).Attributes)
            {

                if (att.Name == "image")
                {
                    
                    imageURL = att.InnerText.ToString();
                }

                if (att.Name == "labelColor")
                {
                    colorString = att.InnerText.ToString();
                }

            }

            // The text of the language child chosen above becomes the label.
            labelText = xmlData.ChildNodes[0].SelectSingleNode(teaserNodeName).SelectSingleNode(languageCode).InnerText.ToString();

            label.color = Utils.HexToColor(colorString);
            label.text = labelText;
            StartCoroutine(loadTeaserImage());
        }

    }

    IEnumerator loadTeaserImage()
    {
        WWW www = new WWW(imageURL);
        yield return www;

        if (www.error == null || www.error == "")
        {

            // Each read of www.texture makes a new texture, so it is read once.
            Texture2D thumbnail = www.texture;
            Rect rect = new Rect(0, 0, thumbnail.width, thumbnail.height);
            teaserImage.sprite = Sprite.Create(thumbnail, rect, new Vector2(0, 0), 100.0f);

            isInit = true;
            // Only now, with both text and image in place, can show move the button in.
            if (showAfterLoading)
                show();

        }
    }

    public void openURL()
    {
        // Hides the button before Main opens the more-apps view.
        hide();
        main.openMoreApps();
    }


    public void show()
    {
        if (isInit)
        {
            move(xPos);
        }
        else
        {
            if (Utils.checkInternetConnection())
            {
                showAfterLoading = true;
                loadData();
            }
        }
    }

    public void hide()
    {

        move(outXPos);

    }

    public void move(float val)
    {
        rectTrans.anchoredPosition = new Vector2(val, rectTrans.anchoredPosition.y);
    }

}
