// Saves the bytes of a .NET stream as a file in the browser.
export async function DownloadFileFromStream(fileName, streamRef) {
    const url = URL.createObjectURL(new Blob([await streamRef.arrayBuffer()]));
    const anchor = document.createElement("a");
    anchor.href = url;
    anchor.download = fileName ?? "";
    anchor.click();
    anchor.remove();
    URL.revokeObjectURL(url);
}
