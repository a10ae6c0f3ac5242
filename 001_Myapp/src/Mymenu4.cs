/*
 * Builds a menu page of fixed buttons, each opening a detail page for one folder and number pair
 * once its content files are ready. Button1–8 call GetData directly with folder "a0", while
 * Button11–16 call GetFile, which may first ask the user and download an archive before handing on
 * to GetData. GetData checks a file through the IMypath service, may extract an archive with
 * StoreWebservice, and always ends in CallStore, which pushes a DetailStore2 page bound to a
 * Gadget. The stackLoading panel is shared state: it is shown while work runs, hidden by CallStore
 * or a failed extract, and its visibility gates the "Status" message handler. Settings.ShowMe is
 * set on appearing and cleared by CallStore, so OnDisappearing can tell a store navigation from
 * other departures.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using Myapp.Helpers;
using System.Net.Http;

namespace Myapp
{
    public partial class Mymenu4 : ContentPage
    {
        public Mymenu4()
        {
            InitializeComponent();
            Title="Challenge";
            
            // Every i-prefixed control gets the same width from App.MenuW1, so the rows line up
            // whatever that value is on the device.
            iButton21.WidthRequest=App.MenuW1;
            iButton22.WidthRequest=App.MenuW1;
            iButton1.WidthRequest=App.MenuW1;
            iButton2.WidthRequest=App.MenuW1;
            iButton3.WidthRequest=App.MenuW1;
            iButton4.WidthRequest=App.MenuW1;
            iButton5.WidthRequest=App.MenuW1;
            iButton6.WidthRequest=App.MenuW1;
            iButton7.WidthRequest=App.MenuW1;
            iButton8.WidthRequest=App.MenuW1;
            iButton11.WidthRequest=App.MenuW1;
            iButton12.WidthRequest=App.MenuW1;
            iButton13.WidthRequest=App.MenuW1;
            iButton14.WidthRequest=App.MenuW1;
            iButton15.WidthRequest=App.MenuW1;
            iButton16.WidthRequest=App.MenuW1;

        
            // Background colours are set per a-prefixed control in groups; controls given the same
            // hex string look alike.
            aButton21.BackgroundColor=Color.FromHex("4b993f");
            aButton22.BackgroundColor=Color.FromHex("4b993f");
            aButton1.BackgroundColor= Color.FromHex("4b993f");
            aButton2.BackgroundColor= Color.FromHex("4b993f");
            aButton3.BackgroundColor= Color.FromHex("4b993f");
            aButton4.BackgroundColor= Color.FromHex("7dbb2a");
            aButton5.BackgroundColor= Color.FromHex("7dbb2a");
            aButton6.BackgroundColor= Color.FromHex("7dbb2a");
            aButton7.BackgroundColor= Color.FromHex("df6d45");
            aButton8.BackgroundColor= Color.FromHex("df6d45");

            aButton11.BackgroundColor=Color.FromHex("4b993f");
            aButton12.BackgroundColor=Color.FromHex("4b993f");
            aButton13.BackgroundColor=Color.FromHex("4b993f");
            aButton14.BackgroundColor=Color.FromHex("7dbb2a");
            aButton15.BackgroundColor=Color.FromHex("7dbb2a");
            aButton16.BackgroundColor=Color.FromHex("7dbb2a");
           
           // Only Button1–8 and Button11–16 get click handlers; Button21 and Button22 are only
           // styled and labelled below.
           Button1.Clicked += Button1_Click;
           Button2.Clicked += Button2_Click;
           Button3.Clicked += Button3_Click;
           Button4.Clicked += Button4_Click;
           Button5.Clicked += Button5_Click;
           Button6.Clicked += Button6_Click;
           Button7.Clicked += Button7_Click;
           Button8.Clicked += Button8_Click;

           Button11.Clicked += Button11_Click;
           Button12.Clicked += Button12_Click;
           Button13.Clicked += Button13_Click;
           Button14.Clicked += Button14_Click;
           Button15.Clicked += Button15_Click;
           Button16.Clicked += Button16_Click;

      

           // Device.OnPlatform takes the iOS, Android and WinPhone values in that order, so these
           // two buttons use bold App.FMedium on iOS and Android and bold App.FLarge on WinPhone.
           Button21.Font = Device.OnPlatform (Font.SystemFontOfSize (App.FMedium, FontAttributes.Bold),Font.SystemFontOfSize (App.FMedium, FontAttributes.Bold), Font.SystemFontOfSize (App.FLarge, FontAttributes.Bold)) ;
           Button22.Font = Device.OnPlatform (Font.SystemFontOfSize (App.FMedium, FontAttributes.Bold),Font.SystemFontOfSize (App.FMedium, FontAttributes.Bold), Font.SystemFontOfSize (App.FLarge, FontAttributes.Bold)) ;
  
           Button21.Text= "List Doa";
           Button22.Text="Favorites";
           labelLoading.FontSize = Device.OnPlatform (App.FSmall,App.FSmall,App.FMedium);
            labelLoading.FontAttributes = FontAttributes.Bold;
            
            // The activity indicator starts running and is made visible as soon as the page is
            // built.
            Indi1.IsRunning = true;
            Indi1.IsVisible = true;

            // Ads are skipped when Settings.BuyApp contains "Buy". Otherwise the counter is tested
            // before it is incremented, so starting from 0 an ad is shown on the 1st, 9th and 17th
            // construction, when ShowAds is 0, 8 and 16.
            if (Settings.BuyApp.Contains("Buy"))
            { 

            }
            else
            {
                
                if(Settings.ShowAds%8==0)
                {
                    DependencyService.Get<IMyadmobinter> ().Show ();
                }
                Settings.ShowAds++;
            }

             // When a Store sender publishes "Status" with a Message, GetData is re-run with that
             // message's four fields, but only while the loading panel is visible, so a message
             // arriving after CallStore has hidden it does nothing.
             MessagingCenter.Subscribe<Store, Message> (this, "Status", (sender, message) =>
             {
                           
                  if (stackLoading.IsVisible)
                  GetData(message.foldername,message.filename,message.order,message.level);
    
             }
             , null);
        }

       protected override void OnAppearing()
         {
           base.OnAppearing();
           // Reset on every appearance; CallStore clears it just before pushing the detail page.
           Settings.ShowMe = true;
           GASConnect.Track_App_Page ("learndoa.Mymenu4");
           
         }

       protected override void OnDisappearing()
       {
        // ShowMe is called only when the page is left by some route other than CallStore, because
        // CallStore sets the flag to false first.
        if (Settings.ShowMe)
          {
           DependencyService.Get<IMyadmobinter> ().ShowMe ();
          } 
         base.OnDisappearing();
       }

       /// <summary>
       /// The arguments are passed to Gadget in the order folder, order, level; brand, pricenew and
       /// priceold are only the parameter names. Hiding stackLoading before navigating also stops
       /// the "Status" handler from calling GetData again.
       /// </summary>
       private void CallStore(string brand, int pricenew, int priceold)
        {
           Settings.ShowMe=false;        
           this.stackLoading.IsVisible=false;

           var gadget = new Gadget(brand,pricenew,priceold);
  
           DetailStore2 page = new DetailStore2();
           page.BindingContext = gadget; 
           Navigation.PushAsync(page);
        }

       private async void GetData(string foldername,string filename,int order,int level)
       {
           // For example, GetData("a0","a0b1",1,1) checks "a0/svg/a0b1.svg" (or "a0\png\a0b1.png"
           // on WinPhone) and works with the archive "a0b1.tar.gz".
           string imagepath=foldername+"/svg/"+filename+".svg";

            if(Device.OS == TargetPlatform.WinPhone)
            {
               imagepath=foldername+"\\png\\"+filename+".png";
            }

           string tarfile=filename+".tar.gz";
           
           // When CheckFile reports true, the archive is extracted before navigating; when false,
           // the page is opened at once without extraction.
           if(DependencyService.Get<IMypath>().CheckFile (imagepath))
           {
                StoreWebservice service = new StoreWebservice ();
           
                labelLoading.Text="Loading...";
                stackLoading.IsVisible = true;
                // After the await, CallStore is posted to the main thread because it touches the
                // UI and pushes a page. If extraction reports false, the panel is hidden and no
                // page is opened.
                bool resultup=await service.ExtractAsync (tarfile); 
                if (resultup)
                Device.BeginInvokeOnMainThread (() =>
                       {
                           CallStore(foldername,order,level);
                       });
                else
                    stackLoading.IsVisible = false;
            }
           else
           {
             CallStore(foldername,order,level);
           }
       }


       /// <summary>
       /// Both CheckFile calls must return true before the user is asked to download; if either
       /// returns false, the call goes straight to GetData.
       /// </summary>
       private async void GetFile(string foldername,string filename,int order,int level)
        {         
       
       string imagepath=foldername+"/svg/"+filename+".svg";
            if(Device.OS == TargetPlatform.WinPhone)
            {
                imagepath=foldername+"\\png\\"+filename+".png";
            }
       
        string tarfile=filename+".tar.gz";
        if(DependencyService.Get<IMypath>().CheckFile (imagepath))
         {
           if(DependencyService.Get<IMypath>().CheckFile (tarfile))
           {
           // Answering "No" returns without any further action, leaving the loading panel as it
           // was.
           var answerdown = await DisplayAlert ("Download?", "Would you like to download Iqra data", "Yes", "No");
           
           if(answerdown==true)         
               {
                  StoreWebservice service = new StoreWebservice();
                       
                  this.labelLoading.Text="Downloading...";
  
                  this.stackLoading.IsVisible=true;           
    
                  // On Android and WinPhone the download is given a Message carrying the same four
                  // values, and nothing else happens here after the await. On other platforms
                  // GetData is posted to the main thread once the download has been awaited.
                  if(Device.OS == TargetPlatform.Android || Device.OS == TargetPlatform.WinPhone)
                  {
                    await service.DownloadAsync (tarfile,new Message(foldername,filename,order,level)); 
                  }
                  else
                  {
                     await service.DownloadAsync (tarfile); 
                Device.BeginInvokeOnMainThread (() =>
                       {
                           GetData(foldername,filename,order,level);
                       });
                  }
                }
            }
            else
              {
                      GetData(foldername,filename,order,level);
              }
              
           }
          else
              {
                      GetData(foldername,filename,order,level);
              }
        
        
      }
      
      /// <summary>
      /// Each of Button1–8 uses folder "a0", a file name "a0" plus a letter from b to i plus "1",
      /// order 1, and a level equal to the button number.
      /// </summary>
      private void Button1_Click(object sender, EventArgs e)
     {           
          GetData("a0","a0b1",1,1);
     }

     private void Button2_Click(object sender, EventArgs e)
     {    
          GetData("a0","a0c1",1,2);
     }

     private void Button3_Click(object sender, EventArgs e)
     {     
          GetData("a0","a0d1",1,3);
             
     }
     
     private void Button4_Click(object sender, EventArgs e)
     {     
          GetData("a0","a0e1",1,4);     
          
     }

     private void Button5_Click(object sender, EventArgs e)
     {   
          GetData("a0","a0f1",1,5);
     
     }
     
     private void Button6_Click(object sender, EventArgs e)
     {    
          GetData("a0","a0g1",1,6);
     }
     
     private void Button7_Click(object sender, EventArgs e)
     {     
          GetData("a0","a0h1",1,7);
     }
     
     private void Button8_Click(object sender, EventArgs e)
     {
          GetData("a0","a0i1",1,8);
     }


     /// <summary>
     /// Each of Button11–16 uses folder "aN" and file "aNb1", where N is the button number minus
     /// 10, with order 1 and level N. These go through GetFile, so a download prompt may come
     /// first.
     /// </summary>
     private void Button11_Click(object sender, EventArgs e)
     {    
           GetFile("a1","a1b1",1,1);
     }

     private void Button12_Click(object sender, EventArgs e)
     {    
           GetFile("a2","a2b1",1,2);
     }
     
     private void Button13_Click(object sender, EventArgs e)
     { 
           GetFile("a3","a3b1",1,3);
     }
     
     private void Button14_Click(object sender, EventArgs e)
     {  
           GetFile("a4","a4b1",1,4);
     }

     private void Button15_Click(object sender, EventArgs e)
     {   
           GetFile("a5","a5b1",1,5);
     }
     
     private void Button16_Click(object sender, EventArgs e)
     { 
           GetFile("a6","a6b1",1,6);
     }   


    }
}
