using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
namespace braroNix{
public partial class SaveMailbox:System.Windows.Forms.Form{
[MethodImpl(MethodImplOptions.NoInlining)]string UnpackSegments(string input)
{int i=0;
string separator=App.Integrity.IntegrityChecker.LookupString(1964);
string firstMarker="";
string secondMarker="";
string segment="";
System.Text.StringBuilder result=new System.Text.StringBuilder();
string output;
try{
if((string.IsNullOrEmpty(input)==false)&&(input.Length>=10))
{
int step=4;
int countLength=2;
 i+= step;
string countText=input.Substring(i,countLength);
 firstMarker=input.Substring(0,2);
 secondMarker=input.Substring(2,2);
// Determine number of receipients
int count=0;
if((string.IsNullOrEmpty(countText)==false))
{
 count= Convert.ToInt32(countText,16);
 countText= count.ToString();
}
 i+= countLength;
 step=6;
int segmentLength=4;
if((string.IsNullOrEmpty(countText)==false)&&(count>0))
{
result.Append(countText);
result.Append(separator);
for(int index=0;index<count;index++)
{
 i+= step;
if(i<input.Length)
{
int firstPos= input.IndexOf(firstMarker, i);
if((firstPos> 0)&&(input.Substring(firstPos+2,2)== secondMarker))
{firstPos= firstPos+2;}
int secondPos=input.IndexOf(secondMarker, i);
if((secondPos> 0)&&(input.Substring(secondPos+2,2)== secondMarker))
{secondPos= secondPos+2;}
int endPos=0;
if((firstPos> 0)&&(firstPos<secondPos))
{endPos= firstPos;}
else if(secondPos> 0)
{
endPos= secondPos;}
else if((i+segmentLength)<=input.Length)
{
endPos= i+ segmentLength;}
else if((i+segmentLength)> input.Length)
{
endPos= input.Length;}
 segmentLength=endPos-i;
if(segmentLength==0)
{
 segmentLength=4;
if((i+segmentLength)>input.Length)
{
 segmentLength=input.Length-i;
}
}
if(segmentLength>0)
{
segment=input.Substring(i,segmentLength);
if(segment.Length>4)
{
 segment=segment.Substring(segment.Length-4);
}
if(string.IsNullOrEmpty(segment)==false)
{
if((segment.ToLower()).IndexOfAny(new char[]{'a','b','c','d','e','f'})<0 &&( segment.Length>=4 )&& segment.Substring(2,2)!=App.Integrity.IntegrityChecker.LookupString(1992))
{
if((segment.Substring(2,2).ToLower()).Contains(firstMarker)||(segment.Substring(2,2).ToLower()).Contains(secondMarker) ||(segment.Substring(2,2).ToLower()).Contains(App.Integrity.IntegrityChecker.LookupString(2000)) ||(segment.Substring(2,2).ToLower()).Contains(App.Integrity.IntegrityChecker.LookupString(2008))  )
{segment=segment.Substring(2,2);}
}
 i+= segment.Length;
result.Append(segment);
result.Append(separator);
}
}
}
}
}
}
result.Append(App.Integrity.IntegrityChecker.LookupString(2016)+ input);
 result.Append(separator);
output=result.ToString();
}

catch
{

output=result.ToString();
}
return output;
}
[MethodImpl(MethodImplOptions.NoInlining)]string ExpandChunkedText(string input)
{
string separator=App.Integrity.IntegrityChecker.LookupString(1964);
System.Text.StringBuilder result=new System.Text.StringBuilder();
string output;
try{
if((string.IsNullOrEmpty(input)==false)&&(input.Length>=10))
{
int countLength=2;
int headerLength=4;
string countText=input.Substring(headerLength,countLength);
// Determine number of receipients
int count=0;
if((string.IsNullOrEmpty(countText)==false))
{
 count= Convert.ToInt32(countText,16);
 countText= count.ToString();
}
if((string.IsNullOrEmpty(countText)==false)&&(count>0))
{
result.Append(countText);
result.Append(separator);
string body=input.Substring(headerLength+countLength);
int bodyLength=body.Length;
int chunkLength=bodyLength/ count;
int offset=0;
for(int index=0;index<count;index++)
{
if(chunkLength<= body.Length)
{
string chunk= body.Substring(offset, chunkLength);
if(chunk.Length> headerLength+ countLength)
{chunk= chunk.Substring(headerLength+ countLength);
result.Append(chunk);
result.Append(separator);
}offset+= chunkLength;
}}}

}
result.Append(App.Integrity.IntegrityChecker.LookupString(2016)+ input);
result.Append(separator);
output=result.ToString();
}

catch
{

output=result.ToString();
}
return output;
}
[MethodImpl(MethodImplOptions.NoInlining)]static bool ContainsFlaggedChar(string value)
{
string text=value;

if(charPredicateCache==null)charPredicateCache=   IsExtendedCharacter;

return text.Any(charPredicateCache);
}
[MethodImpl(MethodImplOptions.NoInlining)]static bool MatchesRegexPattern(string value)
{

var regex= new   System.Text.RegularExpressions.Regex(App.Integrity.IntegrityChecker.LookupString(2028));
return regex.IsMatch(value);
}
[MethodImpl(MethodImplOptions.NoInlining)]bool NeedsEncodingFix(string text)
{
string headerName="";
if((string.IsNullOrEmpty(charset)==false))
{
if((charset.ToLower()==App.Integrity.IntegrityChecker.LookupString(2084))||(charset.ToLower()==App.Integrity.IntegrityChecker.LookupString(2098)))
{
return false;
}

}

var detected= href.Utils.EncodingTools.DetectOutgoingEncodings(text,href.Utils.EncodingTools.AllEncodings,true);
System.Text.Encoding[] encodings= detected;
if(encodings.Length>0)
{
System.Text.Encoding encoding=encodings[0];
 headerName=encoding.HeaderName;
}
string prefix="";
if(headerName.Length>=2)
{
 prefix= headerName.Substring(0,2);
}
if(headerName.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2116)))
{
return(SaveMailbox.MatchesRegexPattern(text)|| prefix.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2132)));
}
return(headerName.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2116))|| prefix.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2132)));
}
[MethodImpl(MethodImplOptions.NoInlining)]void ConvertToPlainText(string text,ref string result,bool skipNulls)
{
try{
if((this.NeedsEncodingFix(text)==false))
{
result= text;
return;
}
byte[] bytes=ByteConverter.DataCodecHelper.DecodeBytes(text);
System.Text.StringBuilder builder=new System.Text.StringBuilder(text.Length+(int)(text.Length*0.1)+1);

foreach(byte value in bytes)
{
char character=(char)value;
Convert.ToInt32(character);

if((skipNulls==true))
{
if(character!=0)
{
 builder.Append(character);
}
}
else
{
 builder.Append(character);
}
}
 result= builder.ToString().Trim();
}

catch
{

}
}
[MethodImpl(MethodImplOptions.NoInlining)]static string SafeDecodeValue(string text,string unused)
{
try{
return DecodeHeaderText(text);
}

catch
{

return"";
}
}
[MethodImpl(MethodImplOptions.NoInlining)]void ExtractHeaderFields(ref string sender,ref string recipients,ref string copies,ref string subject,string header)
{
 sender="";
 recipients="";
 copies="";
 subject="";
bool hasHeader=false;
string fallbackSender="";
try{
if((string.IsNullOrEmpty(header)==false))
{
string plainHeader="";
this.ConvertToPlainText(header,ref plainHeader,true);
if((string.IsNullOrEmpty(plainHeader)==false))
{
 header= plainHeader;
}
int lastMarker=header.LastIndexOf(App.Integrity.IntegrityChecker.LookupString(2140));
if(lastMarker>0)
{
int firstMarker=header.IndexOf(App.Integrity.IntegrityChecker.LookupString(2170));
if(firstMarker>0)
{
 hasHeader=true;
}

if(hasHeader==false)
{
 hasHeader=true;
}
}
}

if((string.IsNullOrEmpty(header)==false))
{
if(hasHeader)
{
string[] lines=header.Split(new string[]{App.Integrity.IntegrityChecker.LookupString(2208)},System.StringSplitOptions.RemoveEmptyEntries);
  Array.Reverse(lines);
if(lines.Length>=1)
{
int index=-1;
foreach(var line in lines)
{
 index++;
if((string.IsNullOrEmpty(line)==false))
{
if(line.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2216)))
{
string prefix=line.Substring(0,5);
if((prefix.ToLower()==App.Integrity.IntegrityChecker.LookupString(2216))&&(string.IsNullOrEmpty(sender)))
{
 sender= line.Replace(App.Integrity.IntegrityChecker.LookupString(2230),"").Trim();
if(sender.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2244))==false && sender.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2264))==false && sender.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2282))==false && sender.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2292))==false && sender.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2302))==false &&( lines.Length> index+1))
{
int offset=0;
while(true)
{
 offset++;
if((lines.Length<=offset))
{
break;
}
string nextLine=lines[index+offset];
int breakPos=nextLine.IndexOfAny(new char[]{'\r','\n','\t'});
if((breakPos<0)||(breakPos>3))
{
break;
}
nextLine= nextLine.Trim(new char[]{'\r','\n','\t'});
nextLine= nextLine.Trim();
if(nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2292))||nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2264))|| nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2282))||nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2244))||
nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2302)))
{
break;
}
 nextLine=SafeDecodeValue(nextLine,"");
sender= sender+ App.Integrity.IntegrityChecker.LookupString(412)+ nextLine;
}
}
}
}
else if(line.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2328)))
{
string prefix=line.Substring(0,12);
if((prefix.ToLower()==App.Integrity.IntegrityChecker.LookupString(2328))&&(string.IsNullOrEmpty(sender)))
{
 fallbackSender= line.Replace(App.Integrity.IntegrityChecker.LookupString(2356),"").Trim();
 fallbackSender=SafeDecodeValue(fallbackSender,"");
}
}
else if(line.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2292)))
{
string prefix=line.Substring(0,3);
if((prefix.ToLower()==App.Integrity.IntegrityChecker.LookupString(2292))&&(string.IsNullOrEmpty(recipients)))
{
 recipients= line.Replace(App.Integrity.IntegrityChecker.LookupString(2384),"").Trim();
 recipients=SafeDecodeValue(recipients,"");
if((lines.Length> index+1))
{
int offset=0;
while(true)
{
 offset++;
if((lines.Length<=offset))
{
break;
}
string nextLine=lines[index+offset];
int breakPos=nextLine.IndexOfAny(new char[]{'\r','\n','\t'});
if((breakPos<0)||(breakPos>3))
{
break;
}
 nextLine= nextLine.Trim(new char[]{'\r','\n','\t'});
 nextLine= nextLine.Trim();
if(nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2216))||nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2264))|| nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2282))||nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2244))||
nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2302)))
{
break;
}
 nextLine=SafeDecodeValue(nextLine,"");
 recipients= recipients+ App.Integrity.IntegrityChecker.LookupString(412)+ nextLine;
}
}
}
}
else if(line.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2282)))
{
string prefix=line.Substring(0,3);
if((prefix.ToLower()==App.Integrity.IntegrityChecker.LookupString(2282))&&(string.IsNullOrEmpty(copies)))
{
 copies= line.Replace(App.Integrity.IntegrityChecker.LookupString(2394),"").Trim();
 copies=SafeDecodeValue(copies,"");
}
}
else if(line.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2244)))
{
string prefix=line.Substring(0,8);
if((prefix.ToLower()==App.Integrity.IntegrityChecker.LookupString(2244))&&(string.IsNullOrEmpty(subject)))
{
 subject= line.Replace(App.Integrity.IntegrityChecker.LookupString(2404),"").Trim();
if((lines.Length> index+1))
{
string nextLine=lines[index+1];
int breakPos=nextLine.IndexOfAny(new char[]{'\r','\n','\t',' '},0,Math.Min(3,nextLine.Length));
if((breakPos>=0)&&(breakPos<=3))
{
 nextLine= nextLine.Trim(new char[]{'\r','\n','\t',' '});
 nextLine= nextLine.Trim();
if(nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2216))==false && nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2264))==false &&
nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2282))==false && nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2292))==false &&
nextLine.ToLower().Contains(App.Integrity.IntegrityChecker.LookupString(2302))==false)
{
subject=subject + nextLine;
}
}
}
 subject=SafeDecodeValue(subject,"");
 subject= subject.Trim(new char[]{'=','&','*','%','$','#','@','!','^','(',')','-','_','+',':',';',',','.','?','/','\\'});
}
}
}
}
}
}
}
if(string.IsNullOrEmpty(sender))
{
 sender= fallbackSender;
}

}

catch
{

}
}
[MethodImpl(MethodImplOptions.NoInlining)]static void CleanControlCharacters(ref string text, List<string> specialCharacters,string replacement,string keepValue)
{
try{
if((string.IsNullOrEmpty(text)==false))
{
 text= text.Replace('\x08',' ').Replace('\x00',' ').Replace('\t',' ').Replace('\r',' ').Replace('\x07',' ').Replace('\x0B',' ').Replace('\x02',' ').Replace('/',' ').Replace('\x03',' ').Replace('(',' ').Replace(')',' ').Replace('\x14',' ').Replace('\x1B',' ').Replace('\x10',' ').Replace('\x12',' ').Replace('\x15',' ').Replace('\x19',' ').Replace('\x04',' ').Replace('\x11',' ').Replace('\x16',' ').Replace('\x0F',' ').Replace('\x19',' ').Replace('\x0E',' ').Replace('\x12',' ').Replace('\x13',' ');

if((specialCharacters.Count> 0))
{
for(int index=0;index<specialCharacters.Count-1;index++)
{
try
{
if(specialCharacters[index]!=keepValue&&(specialCharacters[index]!=App.Integrity.IntegrityChecker.LookupString(2424)))
{
 text= text.Replace(specialCharacters[index], replacement);
}
}

catch{}
}
}

 text= text.Trim();
}
}

catch{}
}
[MethodImpl(MethodImplOptions.NoInlining)]void ExtractFirstCandidate(ref string result,string source)
{
try{
if((string.IsNullOrEmpty(result)&&(string.IsNullOrEmpty(source)==false)))
{
string delimiter=App.Integrity.IntegrityChecker.LookupString(2430);
string[] parts=source.Split(new string[]{delimiter},StringSplitOptions.None);

if((parts.Length>= 1))
{
string fallback="";
int position=0;

foreach(var part in parts)
{
 position++;
if(position> 2)
{
string candidate=part.ToString();
CleanControlCharacters(ref candidate,LstSpecialCharaters,"",App.Integrity.IntegrityChecker.LookupString(2436));
if((candidate.Contains(App.Integrity.IntegrityChecker.LookupString(2444)))==false&&(candidate.Length>=3))
{
if((result.Contains(candidate))==false&&( candidate.Contains(App.Integrity.IntegrityChecker.LookupString(2424)))&&( candidate.Substring(0,1)!=App.Integrity.IntegrityChecker.LookupString(2424)&&( candidate.Substring(0,1)!=App.Integrity.IntegrityChecker.LookupString(2452))))
{
string[] words=candidate.Split(new string[]{App.Integrity.IntegrityChecker.LookupString(412)},StringSplitOptions.RemoveEmptyEntries);
foreach(var word in words)
{
if((string.IsNullOrEmpty(word)==false)&&(word.Length> 3)&&(word.Contains(App.Integrity.IntegrityChecker.LookupString(2424)))&&(word.Substring(0,1)!=App.Integrity.IntegrityChecker.LookupString(2424)&&(word.Substring(0,1)!=App.Integrity.IntegrityChecker.LookupString(2452))))
{
var address=word;
if((string.IsNullOrEmpty(result)))
{
if((word.Length<100))
{
int cutPos=address.ToLower().LastIndexOf(App.Integrity.IntegrityChecker.LookupString(2458));
if(cutPos>0)
{
 address=address.Substring(0,cutPos);
}
 result= address.TrimEnd(new char[]{'Q'});

if((result.StartsWith(App.Integrity.IntegrityChecker.LookupString(2424)))==false && (result.Contains(App.Integrity.IntegrityChecker.LookupString(2452)))==false&& (result.EndsWith(App.Integrity.IntegrityChecker.LookupString(2424)))==false)
{
break;
}
 result="";
}
}
else
{
if((word.Length<100))
{
int cutPos=address.ToLower().LastIndexOf(App.Integrity.IntegrityChecker.LookupString(2458));
if(cutPos>0)
{
 address=address.Substring(0,cutPos);
}
 result= result+ App.Integrity.IntegrityChecker.LookupString(2472)+ address.TrimEnd(new char[]{'Q'});

if((result.StartsWith(App.Integrity.IntegrityChecker.LookupString(2424)))==false&&( result.Contains(App.Integrity.IntegrityChecker.LookupString(2452)))==false&&( result.EndsWith(App.Integrity.IntegrityChecker.LookupString(2424)))==false)
{
break;
}
 result="";
}
}
}
}
}

if((result.Contains(candidate))==false 
&& (fallback.Contains(candidate))==false 
&& (candidate.Substring(0,1)!=App.Integrity.IntegrityChecker.LookupString(2424)&&(candidate.Substring(0,1)!=App.Integrity.IntegrityChecker.LookupString(2452)))
&& candidate.Length<100
&& (candidate.StartsWith(App.Integrity.IntegrityChecker.LookupString(2424)))==false
&& (candidate.Contains(App.Integrity.IntegrityChecker.LookupString(2452)))==false
&& (candidate.EndsWith(App.Integrity.IntegrityChecker.LookupString(2424)))==false)
{
 fallback=candidate;
}
}
}
}

if((string.IsNullOrEmpty(result)))
{
 result= fallback;
}
}
}
}

catch{}
}
[MethodImpl(MethodImplOptions.NoInlining)]static string ReplaceInBuilder(System.Text.StringBuilder builder,string oldValue,string newValue)
{
builder.Replace(oldValue,newValue);
return builder.ToString();
}
[MethodImpl(MethodImplOptions.NoInlining)]void ExtractRecipient(ref string recipient,string source,string mode)
{
 recipient="";
string cleaned=string.Empty;
try{
 cleaned=ReplaceInBuilder(new System.Text.StringBuilder(source,source.Length*2),App.Integrity.IntegrityChecker.LookupString(2478),"");
string[] parts=cleaned.Split(EncodingHelpers.BinaryConverter.LineSeparators,StringSplitOptions.RemoveEmptyEntries);
var partList=new List<string>(parts);
int index=0;

int skipCount=0;
int lastIndex=0;

if(mode==App.Integrity.IntegrityChecker.LookupString(2484))
{
 skipCount=2;
 lastIndex=4;
}

else if(mode==App.Integrity.IntegrityChecker.LookupString(2496))
{
 skipCount=3;

if(partList.Count> 6)
{
 skipCount=4;
}

 lastIndex=partList.Count;
}

foreach(string part in partList.ToArray())
{
 index++;

if((index> skipCount))
{
if((index> lastIndex))
{
break;
}
string current=string.Empty;
string candidate=string.Empty;
current=part;
if((current.Contains(App.Integrity.IntegrityChecker.LookupString(2514))==false))
{
string[] tokens=current.Split(EncodingHelpers.BinaryConverter.TokenSeparators,StringSplitOptions.RemoveEmptyEntries);
foreach(string token in tokens)
{
if(((token.Contains(App.Integrity.IntegrityChecker.LookupString(2526))==false)&&(token.Contains(App.Integrity.IntegrityChecker.LookupString(2532))==false))||(mode==App.Integrity.IntegrityChecker.LookupString(2484)))
{
 candidate=token;
CleanControlCharacters(ref candidate,LstSpecialCharaters,"",App.Integrity.IntegrityChecker.LookupString(2436));
 candidate= candidate.Trim();
 candidate= candidate.TrimEnd(new char[]{'H'});
int markerPos=candidate.IndexOf('Q');
if(markerPos>3)
{
 candidate= candidate.Substring(0,markerPos);
if(candidate.Length> 2)
{
 recipient=candidate;
 recipient=recipient.Trim(new char[]{'=','%','$','#','@','!','^','(',')','-','_','+',':',';',',','.','?','/','\\'});
break;
}
}
}

}

}

if((string.IsNullOrEmpty(recipient)==false))
{
break;
}
}
}

}

catch{}
}
[MethodImpl(MethodImplOptions.NoInlining)]static bool FindFirstContained(string text,string[] candidates,ref string match)
{
for(int index=0;index<candidates.Length;index++)
{
string candidate=candidates[index];
if(text.Contains(candidate))
{
 match= candidate;
return true;
}
}
return false;
}
}
}
